/*
 * Creates a speech bubble for a dialogue, ties it to the speaking unit when a unit matches the
 * dialogue id, and can destroy the bubble it made last.
 */
using UnityEngine;

public class DialogueManager : Manager
{
	private SpeechBubble speechBubble;

	public static DialogueManager Instance
	{
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<DialogueManager>();
            }

            return _me;
        }
    }
    private static DialogueManager _me;

    public SpeechBubble QueueDialogue(Dialogue dialogue)
	{
		GameObject go;

		go = Instantiate(Resources.Load<GameObject>("DalveRexSystem/SpeechBubble/Resources/Prefabs/SpeechBubble"));
		// The field is overwritten on each call, so ClearSpeechBubble reaches only the newest
		// bubble, not earlier ones.
		speechBubble = go.AddComponent<SpeechBubble>();

		Unit unit;

		unit = UnitManager.Instance.GetUnit(dialogue.id);

		if (unit != null)
		{
			speechBubble.SetUnit(unit);
			unit.gameObject.GetComponent<Face>().SetSpeechBubble(speechBubble);
		}

		speechBubble.SetDialogue(dialogue);

		return speechBubble;
	}

	public void ClearSpeechBubble()
	{
		if (speechBubble != null)
        {
			Destroy(speechBubble.gameObject);
        }	
	}

	public override void Load()
	{
		base.Load();

		LoadComplete(true);
	}
}
