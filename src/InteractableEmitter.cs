/*
 * Interactable that shows the emitter indicator, plays its sound effect and makes the touching
 * unit emit.
 */
using UnityEngine;

public class InteractableEmitter : Interactable
{
    private AudioSource audioSource;

    //===============
    //  Unity
    //===============

    protected override void Awake()
    {
        base.Awake();

        SetIndicatorSprite("emitter");
    }

    //==================
    //  Interactable
    //==================

    public override bool PerformInteraction(Unit unit)
	{
        // While the previous sound is still playing the interaction is refused and returns false.
        if (audioSource != null && audioSource.isPlaying)
        {
            return false;
        }

        audioSource = Audio.Instance.PlaySFX("Emitters/" + sfx);

        Emitter emitter;

        emitter = unit.GetComponent<Emitter>();

        if (emitter == null)
        {
            // Returns true even without an Emitter, because the sound has already played.
            return true;
        }

        emitter.Emit(0, true);

        return true;
    }
}
