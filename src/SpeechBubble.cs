/*
 * SetDialogue fills the name, starts the voice clip, unlocks codex entries and starts typing. It
 * raises OnEventTalk(true) before the text, so listeners such as Face see the new line. When
 * TypeText reports the text shown, talking turns false. A Fire1 release while TypeText is not
 * animating calls Next, which stops the voice and then either hands the bubble to OnEventNext
 * listeners or destroys it. Every LateUpdate moves the bubble over its unit.
 */
using TMPro;
using UnityEngine;

// Shows a Dialogue above its unit: the speaker's name ("Name"), the line typed out ("Line", through TypeText), its voice,
// and unlocks the codex entries it names.
// Fire1 finishes the typing (TypeText), then the next Fire1 raises OnEventNext.
public class SpeechBubble : MonoBehaviour
{
	public delegate void EventNext(SpeechBubble speechBubble);
	public event EventNext OnEventNext;

	public delegate void EventTalk(bool talking);
	public event EventTalk OnEventTalk;

	public float offsetY = 40f;
	public float narratorY = 150f;

	private Unit unit;
	private Dialogue dialogue;
	private TextMeshProUGUI nameText;
	private TypeText typeText;
	private AudioSource voice;
	/// <summary>
	/// The time the clip ends, from Time.time at the start plus the clip length; after that time
	/// StopVoice leaves the source alone.
	/// </summary>
	private float voiceEnd;
	private bool talking;
	/// <summary>
	/// done blocks any further Fire1 handling once Next has run.
	/// </summary>
	private bool ready;
	private bool done;

	private void Awake()
	{
		GameObject canvas = GameObject.Find("Canvas");

		if (canvas != null)
		{
			// Reparenting resets scale and position, so UpdatePosition works in canvas-local
			// units.
			transform.SetParent(canvas.transform);
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
		}

		Transform nameTransform = transform.Find("Name");

		if (nameTransform != null)
		{
			nameText = nameTransform.GetComponent<TextMeshProUGUI>();
		}

		// A child named Line is required, since its gameObject is used directly. A TypeText is
		// added when the child has none.
		GameObject line = transform.Find("Line").gameObject;

		typeText = line.GetComponent<TypeText>();

		if (typeText == null)
		{
			typeText = line.AddComponent<TypeText>();
		}

		typeText.OnShowComplete += HandleShowComplete;
	}

	public void SetUnit(Unit value)
	{
		unit = value;
		UpdatePosition();
	}

	public void SetDialogue(Dialogue value)
	{
		dialogue = value;

		if (nameText != null)
		{
			nameText.text = DetermineName();
		}

		PlayVoice();

		if (dialogue.entries != null && dialogue.entries.Count > 0)
		{ // the codex entries this line tells of
			CodexManager.Instance.UnlockEntries(dialogue.entries);
		}

		talking = true;

		if (OnEventTalk != null)
		{
			OnEventTalk(true);
		}

		typeText.SetText(GetLabel(dialogue.line), true);

		UpdatePosition();
	}

	public Dialogue GetDialogue()
	{
		return dialogue;
	}

	private string DetermineName()
	{
		if (!string.IsNullOrEmpty(dialogue.name))
		{
			return GetLabel(dialogue.name);
		}

		if (unit != null && unit.GetUnitData() != null && unit.GetUnitData().GetStat(Stats.NAME) != null)
		{
			return GetLabel(unit.GetUnitData().GetString(Stats.NAME));
		}

		return string.Empty;
	}

	private void PlayVoice()
	{
		if (string.IsNullOrEmpty(dialogue.vo))
		{
			return;
		}

		AudioClip clip = Audio.Instance.GetAudioClip(dialogue.vo, string.Empty, "VOs");

		if (clip == null)
		{
			return;
		}

		voice = Audio.Instance.PlayVO(dialogue.vo);
		voiceEnd = Time.time + clip.length;
	}

	private void StopVoice()
	{
		if (voice != null && voice.isPlaying && Time.time < voiceEnd)
		{
			voice.Stop();
		}

		voice = null;
	}

	private string GetLabel(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return string.Empty;
		}

		if (LabelGlobals.dictLabelData != null && LabelGlobals.dictLabelData.ContainsKey(id))
		{
			// Label texts store line breaks as a backslash followed by n, and these become real
			// newlines. An id with no label is shown as written.
			return LabelGlobals.dictLabelData[id].GetText().Replace("\\n", "\n");
		}

		return id;
	}

	private void Update()
	{
		if (!ready)
		{ // the Fire1 that closed the previous bubble must not close this one
			ready = true;
			return;
		}

		if (done || dialogue == null || StatusGlobals.Instance.GetPaused())
		{
			return;
		}

		if (Input.GetButtonUp("Fire1") && !typeText.GetAnimating())
		{
			Next();
		}
	}

	private void LateUpdate()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		if (transform.parent == null)
		{
			return;
		}

		if (unit == null)
		{ // no unit: a narrator line at the bottom of the screen
			transform.localPosition = new Vector3(0f, -Screen.height / 2f + narratorY, 0f);
			return;
		}

		Camera camera = Camera.main;

		if (camera == null || camera.orthographicSize <= 0)
		{
			return;
		}

		// Screen pixels per world unit: with orthographicSize 5 on a 1080-pixel screen that is
		// 108. A unit 2 right of the camera whose bounds top is 3 above it gets localPosition
		// (216, 324 + offsetY).
		float pixels = Screen.height / (2f * camera.orthographicSize);
		Vector3 position = unit.transform.position - camera.transform.position;

		position.y += unit.GetBounds().y;

		transform.localPosition = new Vector3(position.x * pixels, position.y * pixels + offsetY, 0f);
	}

	private void HandleShowComplete()
	{
		SetTalking(false);
	}

	private void SetTalking(bool value)
	{
		// OnEventTalk is raised only on a change, so OnDestroy after Next sends no second false.
		if (talking == value)
		{
			return;
		}

		talking = value;

		if (OnEventTalk != null)
		{
			OnEventTalk(value);
		}
	}

	private void Next()
	{
		done = true;

		StopVoice();
		SetTalking(false);

		// With a listener, removing the bubble is left to that listener; with none, the bubble
		// destroys itself.
		if (OnEventNext != null)
		{
			OnEventNext(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (typeText != null)
		{
			typeText.OnShowComplete -= HandleShowComplete;
		}

		StopVoice();
		SetTalking(false);
	}
}
