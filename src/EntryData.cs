using UnityEngine;

/*
JSON example data (name: shown on the entry panel, and as the label id name.ToUpper() on its button; text: label id of the entry's text;
filename: sprite name in CodexManager.spritesheetDirectory; unlocked: open from the start):
{ "name": "Clea", "text": "codex_clea_text", "filename": "codex_clea", "unlocked": true }
*/
public class EntryData
{
    public string name;
    public string text;
    public string filename;
    public bool read;
    public bool unlocked;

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

        text = string.Empty;
        if (jsonObj["text"] != null)
        {
            text = jsonObj["text"].str;
        }
        if (jsonObj["t"] != null)
        {
            text = jsonObj["t"].str;
        }

        filename = string.Empty;
        if (jsonObj["filename"] != null)
        {
            filename = jsonObj["filename"].str;
        }
        if (jsonObj["f"] != null)
        {
            filename = jsonObj["f"].str;
        }

        unlocked = false;
        if (jsonObj["unlocked"] != null)
        {
            unlocked = jsonObj["unlocked"].b;
        }
        if (jsonObj["u"] != null)
        {
            unlocked = jsonObj["u"].b;
        }

        read = false;
    }
}
