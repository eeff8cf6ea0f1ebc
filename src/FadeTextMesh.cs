/*
 * Reveals a TextMeshPro or TextMeshProUGUI text one visible character at a time. SetText assigns
 * the string, hides every character and flags the text for animation; Update waits until the
 * layout matches the new string, then starts a coroutine that, for each visible character, may
 * play a typing sound, spawns a FadeCharacter child to fade it in, and waits a delay that is
 * longer after commas and sentence ends. SetLabel can instead fetch the string through a temporary
 * Labeller, whose callback passes it to SetText. Events report when labelled text is set and when
 * a non-empty reveal finishes.
 */
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Smoothly fade in the characters in a TextMeshPro object.
///
/// The set text is modified by the configured type speed.
/// </summary>
public class FadeTextMesh : MonoBehaviour
{
	public delegate void EventLabelSet();
	public event EventLabelSet OnEventLabelSet;

	public delegate void EventShowComplete();
	public event EventShowComplete OnEventShowComplete;

	private TextMeshProUGUI textMeshProUGUI;
	private TextMeshPro textMeshPro;
	private TMP_TextInfo textInfo;
	private int materialIndex;
	private Color32[] vertexColors;
	private int vertexIndex;
	private float delay;
	/// <summary>
	/// Set by Awake and SetText; Update clears it once and starts the fade.
	/// </summary>
	private bool needAnimation;
	private bool fading;
	/// <summary>
	/// Exists only while a label is pending, so a second SetLabel in that time is ignored.
	/// </summary>
	private Labeller labeller;

	/// <summary>
	/// When iterating over the text, if a comma is encountered, this multiplies the typing delay.
	/// </summary>
	public float commaMultiplier = 3f;

	/// <summary>
	/// When iterating over the text, if a period is encountered, this multiplies the typing delay.
	/// </summary>
	public float periodMultiplier = 6f;

	/// <summary>
	/// Sfx to use for typing audio.
	/// </summary>
	public string typeSfx = string.Empty;

	public string postPath = "UI";

	public string prePath = string.Empty;

	private void Awake()
	{
		SetUp();

		needAnimation = true;
	}

	private void SetUp()
	{
		textMeshProUGUI = gameObject.GetComponent<TextMeshProUGUI>();
		textMeshPro = gameObject.GetComponent<TextMeshPro>();

		if (textMeshProUGUI != null)
		{
			textInfo = textMeshProUGUI.textInfo;
		}

		if (textMeshPro != null)
		{
			textInfo = textMeshPro.textInfo;
		}
	}

	private void Update()
	{
		if (!needAnimation)
		{
			return;
		}

		if (textMeshProUGUI != null)
		{
			// Tags are stripped before comparing, e.g. "<b>Hi</b>" becomes "Hi" and matches a
			// character count of 2, so the fade starts only once layout reflects the new text.
			if (textInfo.characterCount == Regex.Replace(textMeshProUGUI.text, "</?[a-zA-Z#][^<>]*>", string.Empty).Length)
			{
				needAnimation = false;

				FadeInText();
			}
		}

		if (textMeshPro != null)
		{
			if (textInfo.characterCount == Regex.Replace(textMeshPro.text, "</?[a-zA-Z#][^<>]*>", string.Empty).Length)
			{
				needAnimation = false;

				FadeInText();
			}
		}
	}

	public void SetLabel(string value)
	{
		if (labeller != null)
		{
			return;
		}

		labeller = gameObject.AddComponent<Labeller>();
		labeller.id = value;
		labeller.OnEventLabelSet += HandleEventLabelSet;
	}

	private void HandleEventLabelSet()
	{
		if (labeller == null)
		{
			return;
		}

		labeller.OnEventLabelSet -= HandleEventLabelSet;

		SetText(labeller.GetText());

		Destroy(labeller);
		labeller = null;

		if (OnEventLabelSet != null)
			OnEventLabelSet();
	}

	public bool GetFading()
	{
		return fading;
	}

	public void FadeInText()
	{
		StartCoroutine(AnimateVertexColors());
	}

	public void ForceShow()
	{
		// Zero delay makes the running reveal's remaining waits zero seconds and stops its typing
		// sounds, which need a positive delay.
		delay = 0;
	}

	public void SetText(string value)
	{
		if (textMeshProUGUI == null && textMeshPro == null)
		{
			SetUp();
		}

		if (ConfigGlobals.Instance != null)
		{
			// A type speed of 0.8 gives a delay of about 0.2 seconds per character; without
			// ConfigGlobals the delay is 0.1.
			delay = 1f - ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f;
		}
		else
		{
			delay = 0.1f;
		}

		if (textMeshProUGUI != null)
		{
			textMeshProUGUI.text = value;
		}

		if (textMeshPro != null)
		{
			textMeshPro.text = value;
		}

		// Hides the new text at once and stops the previous reveal before Update restarts it.
		HideAll();
		StopAllCoroutines();
		needAnimation = true;
	}

	public string GetText()
	{
		if (textMeshProUGUI != null)
		{
			return textMeshProUGUI.text;
		}

		if (textMeshPro != null)
		{
			return textMeshPro.text;
		}

		return string.Empty;
	}

	private void HideAll()
	{
		if (textMeshProUGUI != null)
		{
			textMeshProUGUI.ForceMeshUpdate();
		}

		if (textMeshPro != null)
		{
			textMeshPro.ForceMeshUpdate();
		}

		int characterCount = textInfo.characterCount;

		for (int i = 0; i < characterCount; i++)
		{
			if (!textInfo.characterInfo[i].isVisible)
			{
				continue;
			}

			AssignVertexValues(i);

			vertexColors[vertexIndex + 0].a = 0;
			vertexColors[vertexIndex + 1].a = 0;
			vertexColors[vertexIndex + 2].a = 0;
			vertexColors[vertexIndex + 3].a = 0;

			if (textMeshProUGUI != null)
				textMeshProUGUI.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);

			if (textMeshPro != null)
				textMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
		}
	}

	private IEnumerator AnimateVertexColors()
	{
		if (textMeshProUGUI != null)
		{
			textMeshProUGUI.ForceMeshUpdate();
		}

		if (textMeshPro != null)
		{
			textMeshPro.ForceMeshUpdate();
		}

		fading = true;

		HideAll();

		for (int i = 0; i < textInfo.characterCount; i++)
		{
			if (!textInfo.characterInfo[i].isVisible)
			{
				continue;
			}

			if (typeSfx != string.Empty && delay > 0)
			{
				Audio.Instance.PlaySFX(typeSfx, postPath, prePath, 1f, 0f);
			}

			AssignVertexValues(i);

			// Each character gets its own child, so with a delay under 0.15 seconds several
			// characters can be fading at once.
			GameObject fadeCharacterObj = AddFadeCharacterObj();
			FadeCharacter fadeCharacter = fadeCharacterObj.AddComponent<FadeCharacter>();

			if (textMeshProUGUI != null)
			{
				fadeCharacter.FadeIn(
					textMeshProUGUI,
					vertexColors,
					vertexIndex
				);
			}

			if (textMeshPro != null)
			{
				fadeCharacter.FadeIn(
					textMeshPro,
					vertexColors,
					vertexIndex
				);
			}

			string character = textInfo.characterInfo[i].character.ToString();

			// commas/periods wait a little longer

			if (character == ",")
			{
				yield return new WaitForSeconds(delay * commaMultiplier);
			}
			else if (character == "." || character == "?" || character == "!")
			{
				yield return new WaitForSeconds(delay * periodMultiplier);
			}
			else
			{
				yield return new WaitForSeconds(delay);
			}
		}

		fading = false;

		// Not raised for empty text.
		if (textInfo.characterCount > 0 && OnEventShowComplete != null)
			OnEventShowComplete();
	}

	public void SetDelay(float value)
	{
		delay = value;
	}

	public void SetTypeSfx(string value)
	{
		typeSfx = value;
	}

	/// <summary>
	/// Points the shared fields at the color array of the character's material mesh and the first
	/// of its four vertices, which HideAll and the fade then write.
	/// </summary>
	private void AssignVertexValues(int index)
	{
		materialIndex = textInfo.characterInfo[index].materialReferenceIndex;

		vertexColors = textInfo.meshInfo[materialIndex].colors32;

		vertexIndex = textInfo.characterInfo[index].vertexIndex;
	}

	private GameObject AddFadeCharacterObj()
	{
		GameObject tmp = new GameObject();
		tmp.name = "FadeCharacter";
		tmp.transform.SetParent(transform);

		return tmp;
	}
}
