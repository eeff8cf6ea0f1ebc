/*
 * A manager counts as loaded only after LoadComplete sets the flag and raises OnEventLoadComplete.
 * The base Load and Update do nothing.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    public delegate void EventLoadComplete(Manager manager);
    public event EventLoadComplete OnEventLoadComplete;

    [HideInInspector]
    public bool loaded;

    public virtual void Load()
    {
    }

    public void LoadComplete(bool value = false)
    {
        loaded = true;

        if (OnEventLoadComplete != null)
        {
            OnEventLoadComplete(this);
        }
    }

    protected virtual void Update()
    {
    }
}
