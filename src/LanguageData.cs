/*
 * One language's text for a label; each field is read from its full key and left unchanged when
 * that key is absent.
 */
using UnityEngine;


public class LanguageData
{
    public string language;
    public string text;

    public void Deserialize(JSONObject jsonObj)
    {
        if (jsonObj["language"] != null)
        {
            language = jsonObj["language"].str;
        }

        if (jsonObj["text"] != null)
        {
            text = jsonObj["text"].str;
        }
    }
}
