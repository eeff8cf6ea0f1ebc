/*
 * Builds the label dictionary from every labels JSON file found in the project and shares it
 * through the static LabelGlobals.dictLabelData. Instance loads lazily: the first access while the
 * dictionary is empty calls Load. Once the static dictionary exists, later loads reuse it without
 * reading any files.
 */
using System.Collections.Generic;

using UnityEngine;

public class LabelDataManager : Manager
{
    public Dictionary<string, LabelData> dict;

    private static LabelDataManager _me;

    public static LabelDataManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<LabelDataManager>();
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
        // HACK: Created as a static class variable.
        if (LabelGlobals.dictLabelData != null)
        {
            dict = LabelGlobals.dictLabelData;

            LoadComplete();
            return;
        }

        base.Load();

        // Labels.
        dict = new Dictionary<string, LabelData>();

        // Files are read in search order, and a label id in a later file replaces the same id from
        // an earlier one.
        foreach (string uri in JSONUtilities.DetermineUris("labels"))
        {
            JSONObject json = JSONUtilities.LoadJSON(uri);
            LoadLabels(json);
        }

        LabelGlobals.dictLabelData = dict;

        LoadComplete();
    }

    public void LoadLabels(JSONObject jsonObj)
    {
        if (jsonObj == null)
        {
            return;
        }

        // Loop through all the labels.
        for (int i = 0; i < jsonObj["labelData"].Count; i++)
        {
            LabelData labelData = new LabelData();

            labelData.Deserialize(jsonObj["labelData"][i]);

            dict[labelData.id] = labelData;
        }
    }
}
