using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks a locked state for a button. Locking swaps the SfxButton click sound to lockedSfx, shows
/// an optional Lock child and raises an event, and unlocking restores the click sound cached at
/// Awake. GetUnlocked returns false until SetUnlocked is called.
/// </summary>
public class LockButton : MonoBehaviour
{
    public string lockedSfx = "button_locked";

    string clickSfx;

    bool unlocked;

    SfxButton sfxButton;
    GameObject lockedImage;

    public delegate void EventSetUnlocked(bool unlocked);
    public event EventSetUnlocked OnEventSetUnlocked;

    protected virtual void Awake()
    {
        sfxButton = GetComponent<SfxButton>();

        if (sfxButton != null)
        {
            // Cached once so that unlocking can restore it after lockedSfx has overwritten it.
            clickSfx = sfxButton.clickSfx;
        }
        
        if (transform.Find("Lock"))
        {
            lockedImage = transform.Find("Lock").gameObject;
        }
    }

    public virtual void SetUnlocked(bool value)
    {
        unlocked = value;                

        if (sfxButton != null)
        {
            if (! unlocked)
            {
                sfxButton.clickSfx = lockedSfx;
            }
            else
            {
                sfxButton.clickSfx = clickSfx;
            }
        }

        if (lockedImage != null)
        {
            // Shown while locked and hidden while unlocked.
            lockedImage.SetActive(! value);    
        }

        if (OnEventSetUnlocked != null)
        {
            OnEventSetUnlocked(value);
        }
    }

    public bool GetUnlocked()
    {
        return unlocked;
    }
}
