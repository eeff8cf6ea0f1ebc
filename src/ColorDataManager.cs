/*
 * Loads the named colours from the Resources JSON at uri into dict, keyed by name. Instance finds
 * or creates the component and loads on first use, while dict is null. Load replaces dict every
 * time it runs.
 */
using System.Collections.Generic;

using UnityEngine;

/*
Data: Resources "Data/colours"
{ "colours": [ { "name": "DISABLED", "hex": "#5A5A5A" } ] }
*/
public class ColorDataManager : Manager
{
    public string uri = "Data/colours";
    public Dictionary<string, ColorData> dict;

    private static ColorDataManager _me;

    public static ColorDataManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<ColorDataManager>();
            }

            if (_me == null)
            {
                GameObject go = new GameObject();
                go.name = "ColorDataManager";
                _me = go.AddComponent<ColorDataManager>();
            }

            if (_me.dict == null)
            {
                _me.Load();
            }

            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        dict = new Dictionary<string, ColorData>();

        JSONObject json = JSONUtilities.LoadJSON(uri);
        // A missing file or "colours" key leaves dict empty but non-null, so Instance does not
        // retry.
        if (json != null && json["colours"] != null)
        {
            foreach (JSONObject colourJson in json["colours"])
            {
                ColorData colorData = new ColorData();
                colorData.Deserialize(colourJson);
                // A later colour with the same name replaces the earlier one.
                dict[colorData.name] = colorData;
            }
        }

        LoadComplete();
    }
}
