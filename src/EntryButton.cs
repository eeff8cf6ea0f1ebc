using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Codex button for one entry. It shows the upper-cased name only when unlocked and an alert when
/// unlocked but unread. On click it raises an event with the entry, and it ignores clicks while
/// locked.
/// </summary>
public class EntryButton : CodexButton
{
    EntryData entryData;

    public delegate void EventClick(EntryData value);
    public event EventClick OnEventClick;

    public void SetEntryData(EntryData value)
    {
        // Stored before SetUnlocked because SetUnlocked needs entryData to set the label; null
        // leaves the lock state and alert unchanged.
        entryData = value;

        if (entryData == null)
        {
            return;
        }

        SetUnlocked(entryData.unlocked);
        SetAlert(! entryData.read && entryData.unlocked);
    }

    public EntryData GetEntryData()
    {
        return entryData;
    }

    protected override void HandleClick()
    {
        if (! GetUnlocked())
        {
            return;
        }

        if (OnEventClick != null)
        {
            OnEventClick(entryData);
        }
    }
        
    public override void SetUnlocked(bool value)
    {
        base.SetUnlocked(value);

        if (entryData != null)
        {
            if (GetUnlocked())
            {
                textButton.SetText(entryData.name.ToUpper());
            }
            else
            {
                textButton.SetText(string.Empty);
            }
        }
    }

    public override void Refresh()
    {
        if (entryData == null)
        {
            return;
        }

        // Call this after an entry is marked read so that its alert clears.
        SetAlert(! entryData.read && entryData.unlocked);
    }
}
