/*
 * Keeps the codex: entry definitions come from the Resources JSON at uri and go into the shared
 * CodexGlobals.rootCategoryData, while each entry's read and unlocked flags live in the base
 * class's data dictionary under keys formed from the entry name. Instance finds or creates the
 * component and calls Load whenever either the shared tree or the saved data is missing. Load
 * reads the saved progress first, then builds the tree once and copies the saved flags onto its
 * entries. Callers change flags on the EntryData objects, and Save copies every entry's flags back
 * into data before the base class writes it.
 */
using System.Collections.Generic;

using UnityEngine;

/*
Data: Resources "Data/codex", the root category (see CategoryData, EntryData):
{ "spritesheetDirectory": "Images/Codex", "categories": [ ... ], "entries": [ ... ] }
Progress (read and unlocked flags by entry name) is saved in <persistentDataPath>/codex_progress.json.
*/
public class CodexManager : SaveLoadManager
{
    public string uri = "Data/codex";
    public string spritesheetDirectory = "Images/Codex";

    /// <summary>
    /// Suffixes added to an entry name to form its two save keys, e.g. an entry named X is saved as
    /// X.read and X.unlocked.
    /// </summary>
    private const string READ = ".read";
    private const string UNLOCKED = ".unlocked";

    private static CodexManager _me;

    public static CodexManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<CodexManager>();
            }

            if (_me == null)
            {
                GameObject go = new GameObject();
                go.name = "CodexManager";
                _me = go.AddComponent<CodexManager>();
            }

            // The tree is static and outlives the component, so a new component still loads when
            // its own data is null.
            if (CodexGlobals.rootCategoryData == null || _me.data == null)
            {
                _me.Load();
            }

            return _me;
        }
    }

    private void Awake()
    {
        SetFileName("codex_progress");
    }

    public override void Load()
    {
        // Set here as well as in Awake, so Load does not depend on Awake having run first.
        SetFileName("codex_progress");

        base.Load();

        JSONObject json = JSONUtilities.LoadJSON(uri);
        if (json != null && json["spritesheetDirectory"] != null)
        {
            spritesheetDirectory = json["spritesheetDirectory"].str;
        }

        // HACK: Created as a static class variable.
        if (CodexGlobals.rootCategoryData == null)
        {
            CodexGlobals.rootCategoryData = new CategoryData();
            // With no data file the tree is built from an empty object.
            CodexGlobals.rootCategoryData.Deserialize(json != null ? json : new JSONObject("{}"));

            // This runs only when the tree is first built; a later Load rereads the save but
            // leaves the flags already on the tree.
            foreach (EntryData entryData in GetAllEntryData())
            {
                entryData.read = GetData(entryData.name + READ);
                // Unlocked is ORed, so an entry unlocked by the data stays unlocked without a
                // saved flag, while read comes only from the save.
                entryData.unlocked = entryData.unlocked || GetData(entryData.name + UNLOCKED);
            }
        }

        LoadComplete();
    }

    private bool GetData(string key)
    {
        // A key missing from the save, or no save at all, reads as false.
        return data != null && data.ContainsKey(key) && data[key];
    }

    public List<EntryData> GetAllEntryData()
    {
        if (CodexGlobals.rootCategoryData == null)
        {
            return new List<EntryData>();
        }

        return CodexGlobals.rootCategoryData.GetAllEntryData();
    }

    public EntryData GetEntryData(string name)
    {
        // Linear search over every entry; the first name match wins and null means no match.
        foreach (EntryData entryData in GetAllEntryData())
        {
            if (entryData.name == name)
            {
                return entryData;
            }
        }

        return null;
    }

    // Unlocks an entry by name (a shown Dialogue's entries); true when it was locked.
    public bool UnlockEntry(string name)
    {
        EntryData entryData = GetEntryData(name);
        // Unknown names and entries already unlocked return false without saving.
        if (entryData == null || entryData.unlocked)
        {
            return false;
        }

        entryData.unlocked = true;
        Save();

        return true;
    }

    public void UnlockEntries(List<string> names)
    {
        if (names == null)
        {
            return;
        }

        foreach (string name in names)
        {
            UnlockEntry(name);
        }
    }

    // True when every unlocked entry has been read.
    public bool GetAllEntriesRead()
    {
        // Locked entries are ignored, so with nothing unlocked this returns true.
        foreach (EntryData entryData in GetAllEntryData())
        {
            if (entryData.unlocked && !entryData.read)
            {
                return false;
            }
        }

        return true;
    }

    public void MarkAllAsRead()
    {
        foreach (EntryData entryData in GetAllEntryData())
        {
            if (entryData.unlocked)
            {
                entryData.read = true;
            }
        }

        Save();
    }

    public override void Save()
    {
        if (data == null)
        {
            CreateData();
        }

        // Both keys are written for every entry, read or not.
        foreach (EntryData entryData in GetAllEntryData())
        {
            data[entryData.name + READ] = entryData.read;
            data[entryData.name + UNLOCKED] = entryData.unlocked;
        }

        base.Save();
    }
}
