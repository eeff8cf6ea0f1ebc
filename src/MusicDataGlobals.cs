/*
 * Parses the music JSON resource on the first access of dict into lists of MusicData keyed by id.
 * The result stays in a static dictionary shared by every instance for the rest of the run.
 */
using System.Collections.Generic;

using UnityEngine;

/*
Data: Resources "Data/music", music lists by id:
{ "music": [ { "id": "clock_tower", "tracks": [ { "name": "clock_tower_theme", "track": 0 } ] } ] }
*/
public class MusicDataGlobals : Globals
{
    public static string uri = "Data/music";

    private static Dictionary<string, List<MusicData>> dictMusicData;

    public static Dictionary<string, List<MusicData>> dict
    {
        get
        {
            if (dictMusicData == null)
            {
                Load();
            }

            return dictMusicData;
        }
    }

    private static void Load()
    {
        // The dictionary exists before parsing starts, so a missing or malformed file leaves it
        // empty, and later accesses do not retry.
        dictMusicData = new Dictionary<string, List<MusicData>>();

        JSONObject json = JSONUtilities.LoadJSON(uri);
        if (json == null || json["music"] == null)
        {
            return;
        }

        foreach (JSONObject listJson in json["music"])
        {
            string id = string.Empty;
            if (listJson["id"] != null)
            {
                id = listJson["id"].str;
            }
            if (listJson["i"] != null)
            {
                id = listJson["i"].str;
            }

            // The one-letter keys i and t override id and tracks, the same way MusicData reads its
            // own fields.
            JSONObject tracksJson = listJson["tracks"];
            if (listJson["t"] != null)
            {
                tracksJson = listJson["t"];
            }

            List<MusicData> musicDataList = new List<MusicData>();
            if (tracksJson != null)
            {
                foreach (JSONObject trackJson in tracksJson)
                {
                    MusicData musicData = new MusicData();
                    musicData.Deserialize(trackJson);
                    musicDataList.Add(musicData);
                }
            }

            // A repeated id replaces the earlier list.
            dictMusicData[id] = musicDataList;
        }
    }
}
