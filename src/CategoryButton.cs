using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton : CodexButton
{
    CategoryData categoryData;

    public delegate void EventClick(CategoryData value);
    public event EventClick OnEventClick;

    public void SetCategoryData(CategoryData value)
    {
        categoryData = value;

        if (categoryData == null)
        {
            return;
        }

        // Start locked so the button stays locked when no entry at any depth below it is unlocked.
        SetUnlocked(false);

        // The alert shows while any unlocked entry here or in a nested category is unread.
        SetAlert(! DetermineAllRead());

        // Unlocks if this category, or any nested one at any depth, holds an unlocked entry.
        if (CheckCategoryData(categoryData) || CheckCategoryDataList(categoryData.categoryDataList))
        {
            SetUnlocked(true);
        }
    }

    bool DetermineAllRead()
    {
        if (categoryData == null)
        {
            return false;
        }

        // A null entry list counts as all read, and locked unread entries never raise the alert.
        foreach (EntryData entryData in categoryData.entryDataList ?? new List<EntryData>())
        {
            if (! entryData.read && entryData.unlocked)
            {
                return false;
            }
        }

        foreach (CategoryData innerData in categoryData.categoryDataList)
        {
            if (! DetermineCategoryEntriesAllRead(innerData))
            {
                return false;
            }
        }

        return true;
    }

    bool DetermineCategoryEntriesAllRead(CategoryData categoryData)
    {
        foreach (EntryData entryData in categoryData.entryDataList ?? new List<EntryData>())
        {
            if (!entryData.read && entryData.unlocked)
            {
                return false;
            }
        }

        foreach (CategoryData innerData in categoryData.categoryDataList)
        {
            if (!DetermineCategoryEntriesAllRead(innerData))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Depth-first search that stops at the first category holding an unlocked entry.
    /// </summary>
    bool CheckCategoryDataList(List<CategoryData> categoryDataList)
    {
        foreach (CategoryData categoryData in categoryDataList)
        {
            if (CheckCategoryData(categoryData))
            {
                return true;
            }

            if (CheckCategoryDataList(categoryData.categoryDataList))
            {
                return true;
            }
        }

        return false;
    }

    bool CheckCategoryData(CategoryData categoryData)
    {
        if (categoryData == null || categoryData.entryDataList == null)
        {
            return false;
        }

        foreach (EntryData entryData in categoryData.entryDataList)
        {
            if (entryData.unlocked)
            {
                return true;
            }
        }

        return false;
    }

    protected override void HandleClick()
    {
        // Clicks on a locked category are swallowed, so listeners never receive them.
        if (! GetUnlocked())
        {
            return;
        }

        if (OnEventClick != null)
        {
            OnEventClick(categoryData);
        }
    }

    /// <summary>
    /// The label follows the lock state, so a locked category shows no name.
    /// </summary>
    public override void SetUnlocked(bool value)
    {
        base.SetUnlocked(value);
        
        if (categoryData != null)
        {
            if (GetUnlocked())
            {
                textButton.SetText(categoryData.name.ToUpper());
            }
            else
            {
                textButton.SetText(string.Empty);            
            }
        }
    }

    public override void Refresh()
    {
        SetAlert(! DetermineAllRead());
    }
}
