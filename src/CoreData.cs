/*
 * Holds one named stat read from JSON, with room for a string, a number, a flag, up to three
 * coordinates and a string list. Each field takes a long or a short key; when both are present the
 * one read second wins, so "n" beats "name", but "string", "float", "bool" and "list" beat "s",
 * "f", "b" and "l".
 */
using System.Collections.Generic;

using UnityEngine;

/*
JSON example data (one stat; long or short keys):
{ "name": "speed", "f": 2.5 }
{ "n": "size", "x": 1, "y": 3 }
{ "name": "route", "l": ["hall", "attic"] }
*/
public class CoreData
{
    public string name;
    public string s = string.Empty;
    public float f;
    public bool b;
    /// <summary>
    /// int.MinValue marks a coordinate as unset; DataUtilities.GetVectorNull checks x and y for it.
    /// </summary>
    public float x = int.MinValue;
    public float y = int.MinValue;
    public float z = int.MinValue;
    /// <summary>
    /// Stays null when the JSON has no list.
    /// </summary>
    public List<string> l;

    public void Deserialize(JSONObject jsonObj)
    {
        // Absent keys leave their fields unchanged, so deserializing into a used object keeps its
        // old values.
        if (jsonObj["name"] != null)
        {
            name = jsonObj["name"].str;
        }
        if (jsonObj["n"] != null)
        {
            name = jsonObj["n"].str;
        }

        if (jsonObj["s"] != null)
        {
            s = jsonObj["s"].str;
        }
        if (jsonObj["string"] != null)
        {
            s = jsonObj["string"].str;
        }

        if (jsonObj["f"] != null)
        {
            f = jsonObj["f"].n;
        }
        if (jsonObj["float"] != null)
        {
            f = jsonObj["float"].n;
        }

        if (jsonObj["b"] != null)
        {
            b = jsonObj["b"].b;
        }
        if (jsonObj["bool"] != null)
        {
            b = jsonObj["bool"].b;
        }

        if (jsonObj["x"] != null)
        {
            x = jsonObj["x"].n;
        }
        if (jsonObj["y"] != null)
        {
            y = jsonObj["y"].n;
        }
        if (jsonObj["z"] != null)
        {
            z = jsonObj["z"].n;
        }

        JSONObject list = null;
        if (jsonObj["l"] != null)
        {
            list = jsonObj["l"];
        }
        if (jsonObj["list"] != null)
        {
            list = jsonObj["list"];
        }
        if (list != null)
        {
            l = new List<string>();
            foreach (JSONObject item in list)
            {
                l.Add(item.str);
            }
        }
    }
}
