/*
 * Reads a named pose from JSON. The animation defaults to the name, so {"name": "idle"} alone
 * plays "idle". The one-letter keys n and a override the long ones.
 */
using UnityEngine;

/*
JSON example data:
{ "name": "idle", "animation": "idle_lantern" }
*/
public class Pose
{
    public string name;
    public string animation;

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

        animation = name;
        if (jsonObj["animation"] != null)
        {
            animation = jsonObj["animation"].str;
        }
        if (jsonObj["a"] != null)
        {
            animation = jsonObj["a"].str;
        }
    }
}
