/*
 * Reads one named colour from JSON; the short keys "n" and "h" win over "name" and "hex" when both
 * appear, a missing name becomes empty and a missing colour white.
 */
using UnityEngine;

/*
JSON example data:
{ "name": "ROLLOVER", "hex": "#FFFFFF" }
*/
public class ColorData
{
    public string name;
    public Color color;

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

        color = Color.white;
        if (jsonObj["hex"] != null)
        {
            color = ColorUtilities.ConvertHexToColor(jsonObj["hex"].str);
        }
        if (jsonObj["h"] != null)
        {
            color = ColorUtilities.ConvertHexToColor(jsonObj["h"].str);
        }
    }
}
