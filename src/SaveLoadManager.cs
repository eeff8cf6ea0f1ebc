/*
 * Keeps named boolean flags in a dictionary and stores them as JSON under the persistent data
 * path. Load fills the dictionary from the file, or starts an empty set when the file or its data
 * array is missing. Save writes every pair back, creating the directory first.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

/*
Save file: <persistentDataPath>/<fileName>.json
{ "data": [ { "name": "narrative_intro", "b": true } ] }
*/
public class SaveLoadManager : Manager
{
    public Dictionary<string, bool> data;

    /// <summary>
    /// SetFileName has to be called before Load or Save for them to use a file other than
    /// data.json.
    /// </summary>
    private string fileName = "data";

    public void SetFileName(string value)
    {
        fileName = value;
    }

    protected string GetPath()
    {
        return Application.persistentDataPath + "/" + fileName + ".json";
    }

    public virtual void CreateData()
    {
        data = new Dictionary<string, bool>();
    }

    public override void Load()
    {
        base.Load();

        string path = GetPath();
        if (!File.Exists(path))
        {
            CreateData();
            return;
        }

        JSONObject json = new JSONObject(File.ReadAllText(path));
        if (json == null || json["data"] == null)
        {
            CreateData();
            return;
        }

        data = new Dictionary<string, bool>();
        foreach (JSONObject item in json["data"])
        {
            if (item["name"] == null)
            {
                continue;
            }

            // An entry without a name is skipped, a missing b reads as false, and a repeated name
            // keeps its last value.
            data[item["name"].str] = item["b"] != null && item["b"].b;
        }
    }

    public virtual void Save()
    {
        if (data == null)
        {
            CreateData();
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("{ \"data\": [");

        bool first = true;
        foreach (KeyValuePair<string, bool> pair in data)
        {
            builder.Append(first ? "\n" : ",\n");
            builder.Append("  { \"name\": \"" + EscapeJSON(pair.Key) + "\", \"b\": " + (pair.Value ? "true" : "false") + " }");
            first = false;
        }

        builder.Append("\n] }\n");

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(), builder.ToString());
    }

    public static string EscapeJSON(string value)
    {
        // Backslashes are escaped before quotes, so the backslash added for a quote is not
        // doubled: a"b becomes a\"b.
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
}
