/*
 * Holds one combine recipe read from JSON: the id of the item it produces and the ids of the items
 * that produce it.
 */
using System.Collections.Generic;

using UnityEngine;

public class CombineData
{
    public string result;
    public List<string> items;

    public void Deserialize(JSONObject jsonObject)
    {
        if (jsonObject == null)
        {
            return;
        }

        if (jsonObject["result"] != null)
        {
            result = jsonObject["result"].str;
        }

        // The list is rebuilt on every call, so a missing items key leaves an empty list rather
        // than null; a null input leaves both fields untouched.
        items = new List<string>();

        if (jsonObject["items"] != null)
        {
            // Combined items.
            foreach (JSONObject item in jsonObject["items"])
            {
                items.Add(item.str);
            }
        }        
    }
}
