/*
 * Item data that fills in fields after base deserialization: a name that falls back to the id when
 * empty, and label and description keys built from that name.
 */
using UnityEngine;

public class ItemData : CoreDataList
{
    public override void Deserialize(JSONObject jsonObject)
    {
        // HACK: Process abbreviations.
        base.Deserialize(jsonObject);

        if (string.IsNullOrEmpty(GetString("name")))
        {
            CreateCoreData("name").s = GetString("id");
        }

        AddCoreData(GetString("name"), "label", "l");
        AddCoreData(GetString("name"), "description", "d");
    }

    private void AddCoreData(string idValue, string coreDataName, string code)
    {
        CoreData coreData = new CoreData();
        coreData.name = coreDataName;
        // For a name of sword, the label key becomes i_sword_l and the description key i_sword_d,
        // replacing any existing entries.
        coreData.s = "i_" + idValue + "_" + code;
        dictStats[coreData.name] = coreData;
    }
}
