using UnityEngine;

/*
JSON example data (name: clip under Resources "Audio/Music/"; track: the layer it plays on):
{ "name": "clock_tower_theme", "track": 0 }
*/
public class MusicData
{
    public string name;
    public int track;

    public void Deserialize(JSONObject jsonObj)
    {
        name = string.Empty;
        if (jsonObj["name"] != null)
        {
            name = jsonObj["name"].str;
        }
        if (jsonObj["n"] != null)
        {
            name = jsonObj["n"].str;
        }

        track = 0;
        if (jsonObj["track"] != null)
        {
            track = (int)jsonObj["track"].n;
        }
        if (jsonObj["t"] != null)
        {
            track = (int)jsonObj["t"].n;
        }
    }
}
