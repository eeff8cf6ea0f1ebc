/*
 * Holds one localizable label: an id and its text per language, read from JSON that may use full
 * keys or one-letter short keys. GetText returns the text for LocalizationManager's current
 * language, or an empty string when no language is set or the label has no text for it.
 */
using System.Collections.Generic;

using UnityEngine;

public class LabelData
{
    public string id;
    public Dictionary<string, LanguageData> dictLanguageData;

    // Deserialize from JSON into this class.
    public void Deserialize(JSONObject jsonObj)
    {
        if (jsonObj["id"] != null)
        {
            id = jsonObj["id"].str;
        }
        // The short key i is read after id, so it wins when both are present.
        if (jsonObj["i"] != null)
        {
            id = jsonObj["i"].str;
        }

        dictLanguageData = new Dictionary<string, LanguageData>();

        // Stays null when neither key is present.
        JSONObject languages = null;

        if (jsonObj["languages"] != null)
        {
            languages = jsonObj["languages"];
        }
        if (jsonObj["l"] != null)
        {
            languages = jsonObj["l"];
        }

        // Loop through all the languages.
        foreach (JSONObject rawLanguageData in languages)
        {
            LanguageData languageData = new LanguageData();

            if (rawLanguageData["language"] != null)
            {
                languageData.language = rawLanguageData["language"].str;
            }
            // The short keys l and t are read after language and text, so they override those the
            // same way.
            if (rawLanguageData["l"] != null)
            {
                languageData.language = rawLanguageData["l"].str;
            }

            if (rawLanguageData["text"] != null)
            {
                languageData.text = rawLanguageData["text"].str;
            }
            if (rawLanguageData["t"] != null)
            {
                languageData.text = rawLanguageData["t"].str;
            }

            // Keyed by language; a repeated language replaces the earlier text.
            dictLanguageData[languageData.language] = languageData;
        }
    }

    // Returns the text for the set language type.
    public string GetText()
    {
        // HACK: Occurs if LabelGlobals loads after scene load.
        if (LocalizationManager.Instance.GetLanguage() == null)
        {
            return string.Empty;
        }

        if (dictLanguageData == null || !dictLanguageData.ContainsKey(LocalizationManager.Instance.GetLanguage()))
        {
            return string.Empty;
        }

        return dictLanguageData[LocalizationManager.Instance.GetLanguage()].text;
    }
}
