/*
 * Fades one TextMeshPro character in by tweening 0 to 1 over 0.15 seconds with iTween, writing
 * each value as alpha into that character's four vertex colors in the shared array and pushing the
 * colors to whichever text component was passed. The helper object destroys itself when the tween
 * completes.
 */
using UnityEngine;
using TMPro;

public class FadeCharacter : MonoBehaviour
{
	private Color32[] vertexColors;
	private int vertexIndex;
	private TextMeshProUGUI textMeshProUGUI;
	private TextMeshPro textMeshPro;
	private float fadeTime = 0.15f;

	/////////////////////////////////////////////////////////
	// TEXT MESH PRO UGUI

	public void FadeIn(TextMeshProUGUI value, Color32[] vertexColorsValue, int vertexIndexValue)
	{
		textMeshProUGUI = value;
		vertexColors = vertexColorsValue;
		vertexIndex = vertexIndexValue;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 0,
				"to", 1,
				"time", fadeTime,
				"onupdate", "UpdateAlpha",
				"oncomplete", "HandleComplete"
			)
		);
	}

	/////////////////////////////////////////////////////////
	// TEXT MESH PRO

	public void FadeIn(TextMeshPro value, Color32[] vertexColorsValue, int vertexIndexValue)
	{
		textMeshPro = value;
		vertexColors = vertexColorsValue;
		vertexIndex = vertexIndexValue;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 0,
				"to", 1,
				"time", fadeTime,
				"onupdate", "UpdateAlpha",
				"oncomplete", "HandleComplete"
			)
		);
	}

	/// <summary>
	/// Called by iTween by name; alpha 0.5 gives (byte)127.5 = 127, and 1 gives 255.
	/// </summary>
	private void UpdateAlpha(float alpha)
	{
		byte a = (byte)(alpha * 255);

		// A character's quad is four consecutive vertices starting at vertexIndex.
		vertexColors[vertexIndex + 0].a = a;
		vertexColors[vertexIndex + 1].a = a;
		vertexColors[vertexIndex + 2].a = a;
		vertexColors[vertexIndex + 3].a = a;

		if (textMeshProUGUI != null)
			textMeshProUGUI.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);

		if (textMeshPro != null)
			textMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
	}

	private void HandleComplete()
	{
		Destroy(gameObject);
	}
}
