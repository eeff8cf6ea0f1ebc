/*
 * Loads JSON from Unity Resources and finds resource paths for files by name under the project's
 * data folder.
 */
using System.Collections.Generic;

using UnityEngine;

public class JSONUtilities : MonoBehaviour
{
    public static JSONObject LoadJSON(string filepath)
    {
        TextAsset textAsset = Resources.Load(filepath) as TextAsset;

        if (textAsset != null)
        {
            string rawJSON = textAsset.text;

            JSONObject json = new JSONObject(rawJSON);

            return json;
        }

        // Null when the resource is missing or is not a TextAsset.
        return null;
    }

    public static List<string> DetermineUris(string fileName)
    {
        List<string> uris = new List<string>();

        System.IO.FileInfo[] info = new System.IO.DirectoryInfo(Application.dataPath).GetFiles("*.*", System.IO.SearchOption.AllDirectories);

        foreach (System.IO.FileInfo file in info)
        {
            // Matches any file whose name contains fileName, in any folder under
            // Application.dataPath, while .meta files are excluded.
            if (file.Name.Contains(fileName) && !file.Name.Contains(".meta"))
            {
                string newUri = (file.Directory + "\\" + file.Name).Replace("\\", "/");

                // Stripping the Resources prefix and the .json extension turns
                // dataPath/Resources/Data/labels.json into Data/labels, the form Resources.Load
                // accepts.
                newUri = newUri.Replace(Application.dataPath + "/Resources/", string.Empty);
                newUri = newUri.Replace(".json", string.Empty);

                uris.Add(newUri);
            }
        }

        return uris;
    }
}
