/*
 * Reads one device binding from JSON; the short keys "t" and "k" win over "type" and "key", and
 * missing values become empty strings.
 */
using UnityEngine;

/*
JSON example data:
{ "type": "keyboard", "key": "E" }
*/
public class ControlKey
{
    public string type;
    public string key;

    public void Deserialize(JSONObject jsonObj)
    {
        type = string.Empty;
        if (jsonObj["type"] != null)
        {
            type = jsonObj["type"].str;
        }
        if (jsonObj["t"] != null)
        {
            type = jsonObj["t"].str;
        }

        key = string.Empty;
        if (jsonObj["key"] != null)
        {
            key = jsonObj["key"].str;
        }
        if (jsonObj["k"] != null)
        {
            key = jsonObj["k"].str;
        }
    }
}
