/*
 * Shows one codex entry. The image hidden in Awake is revealed with a sprite looked up by the
 * entry's filename, and the name goes straight into NameText. The body text is handed to a
 * Labeller component keyed by the entry's text field.
 */
using UnityEngine;

public class EntryPanel : MonoBehaviour {
	private UnityEngine.UI.Image image;
	private TMPro.TextMeshProUGUI nameText;
	private TMPro.TextMeshProUGUI text;

	public SpriteComponent spriteComponent;

	private void Awake() {
		image = transform.Find("Image").GetComponent<UnityEngine.UI.Image>();
		image.gameObject.SetActive(false);
		nameText = transform.Find("TextPanel/Viewport/Content/NameText").GetComponent<TMPro.TextMeshProUGUI>();
		text = transform.Find("TextPanel/Viewport/Content/Text").GetComponent<TMPro.TextMeshProUGUI>();
	}

	public void SetEntryData(EntryData entryData) {
		image.gameObject.SetActive(true);
		image.sprite = spriteComponent.GetSprite(entryData.filename);
		nameText.text = entryData.name;
		Labeller labeller = text.gameObject.AddComponent<Labeller>();
		labeller.id = entryData.text;
	}
}
