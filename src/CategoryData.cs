/*
 * Reads a codex category from JSON into a tree: each category takes its name, its entries and its
 * subcategories, parsing every subcategory recursively and pointing it back at this one. A name
 * given under both the long and the one-letter key ends up with the one-letter value, since that
 * is read second, while entries and categories under both keys are all appended. GetAllEntryData
 * walks the finished tree depth first.
 */
using System.Collections.Generic;

using UnityEngine;

/*
JSON example data (name: shown as the label id name.ToUpper() on its button):
{ "name": "people", "entries": [ ...EntryData ], "categories": [ ...CategoryData ] }
*/
public class CategoryData
{
    public string name;
    public List<CategoryData> categoryDataList;
    public List<EntryData> entryDataList;
    public CategoryData parentCategoryData;

    public void Deserialize(JSONObject jsonObj)
    {
        name = string.Empty;
        if (jsonObj["name"] != null)
        {
            name = jsonObj["name"].str;
        }
        if (jsonObj["n"] != null)
        {
            name = jsonObj["n"].str;
        }

        entryDataList = new List<EntryData>();
        DeserializeEntries(jsonObj["entries"]);
        DeserializeEntries(jsonObj["e"]);

        categoryDataList = new List<CategoryData>();
        DeserializeCategories(jsonObj["categories"]);
        DeserializeCategories(jsonObj["c"]);
    }

    private void DeserializeEntries(JSONObject jsonObj)
    {
        if (jsonObj == null)
        {
            return;
        }

        foreach (JSONObject entryJson in jsonObj)
        {
            EntryData entryData = new EntryData();
            entryData.Deserialize(entryJson);
            entryDataList.Add(entryData);
        }
    }

    private void DeserializeCategories(JSONObject jsonObj)
    {
        if (jsonObj == null)
        {
            return;
        }

        foreach (JSONObject categoryJson in jsonObj)
        {
            CategoryData categoryData = new CategoryData();
            categoryData.Deserialize(categoryJson);
            // Set only after the child has parsed, so during its own Deserialize a child has no
            // parent yet.
            categoryData.parentCategoryData = this;
            categoryDataList.Add(categoryData);
        }
    }

    // This category's entries and those of its subcategories.
    public List<EntryData> GetAllEntryData(List<EntryData> list = null)
    {
        // Only the outermost call makes a list; recursive calls pass it down, so this category's
        // entries come before those of each subcategory in turn.
        if (list == null)
        {
            list = new List<EntryData>();
        }

        list.AddRange(entryDataList ?? new List<EntryData>());

        foreach (CategoryData categoryData in categoryDataList)
        {
            categoryData.GetAllEntryData(list);
        }

        return list;
    }
}
