using System.Collections.Generic;

using UnityEngine;

/*
JSON example data (name: shown, or a label id; keys per device type, "keyboard" and "controller"):
{ "name": "Interact", "keys": [ { "type": "keyboard", "key": "E" }, { "type": "controller", "key": "A" } ] }
*/
public class Control
{
    public string name;
    public Dictionary<string, ControlKey> keys;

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

        keys = new Dictionary<string, ControlKey>();

        JSONObject keysJson = jsonObj["keys"];
        if (jsonObj["k"] != null)
        {
            keysJson = jsonObj["k"];
        }
        if (keysJson == null)
        {
            return;
        }

        foreach (JSONObject keyJson in keysJson)
        {
            ControlKey controlKey = new ControlKey();
            controlKey.Deserialize(keyJson);
            keys[controlKey.type] = controlKey;
        }
    }
}
