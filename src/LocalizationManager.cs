/*
 * Holds the current language id, set to English by Load and changeable through SetLanguage. Until
 * Load runs the language is null, and label lookups then return empty text.
 */
using UnityEngine;

public class LocalizationManager : Manager
{
    private static LocalizationManager _me;

    private string language;

    public static LocalizationManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<LocalizationManager>();
            }

            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        language = Languages.ENGLISH;

        LoadComplete();
    }

    public void SetLanguage(string value)
    {
        language = value;
    }

    public string GetLanguage()
    {
        return language;
    }
}
