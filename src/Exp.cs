/*
 * Reads one named expression from JSON. Brows, eyes and mouth default to "neutral" and the name to
 * empty. Read takes the long key and then the one-letter key, so the short key wins when both are
 * present.
 */
using UnityEngine;

/*
JSON example data:
{ "name": "anxious", "brows": "worried", "eyes": "wide", "mouth": "frown" }
*/
public class Exp
{
    public string name;
    public string brows;
    public string eyes;
    public string mouth;

    public void Deserialize(JSONObject jsonObj)
    {
        name = Read(jsonObj, "name", "n", string.Empty);
        brows = Read(jsonObj, "brows", "b", "neutral");
        eyes = Read(jsonObj, "eyes", "e", "neutral");
        mouth = Read(jsonObj, "mouth", "m", "neutral");
    }

    private string Read(JSONObject jsonObj, string key, string code, string value)
    {
        if (jsonObj[key] != null)
        {
            value = jsonObj[key].str;
        }
        if (jsonObj[code] != null)
        {
            value = jsonObj[code].str;
        }

        return value;
    }
}
