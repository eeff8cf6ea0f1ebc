/*
 * Static UI helpers. They build prefabs from Resources, attach font-size handlers, and set
 * position, alpha, minimum size and color on RectTransforms, Images, Texts and LayoutElements.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUtilities : MonoBehaviour {
	public static GameObject CreatePrefab(string uri, Transform transformValue) {
		GameObject obj = Instantiate<GameObject>(Resources.Load<GameObject>(uri));
		obj.transform.SetParent(transformValue);
		RectTransform rectObj = obj.GetComponent<RectTransform>();
		// Zero offsets put the rect's edges on its anchors, so a stretched prefab fills its new
		// parent.
		rectObj.localPosition = Vector3.zero;
		rectObj.offsetMin = Vector2.zero;
		rectObj.offsetMax = Vector2.zero;
		return obj;
	}

	public static string ConvertFirstLetterToUpper(string value) {
		// Needs at least one character: "word" becomes "Word" and the rest is left as it is.
		string firstLetter = value.Substring(0, 1).ToUpper();
		return firstLetter + value.Substring(1);
	}

	public static void AddFontSizeHandler(GameObject obj, float smallestPercentage = 1, float highestPercentage = 1) {
		obj.AddComponent<FontSizeHandler>().SetPercentages(smallestPercentage, highestPercentage);
	}

	public static void AddTextFontSizeHandler(GameObject obj) {
		// Sizes run from 0 to 90% of the language's largest. With English's 100 that is 0..90, and
		// a 720-pixel height gives 60.
		obj.AddComponent<FontSizeHandler>().SetPercentages(0f, 0.9f);
	}

	public static void SetPosition(GameObject obj, float x, float y) {
		RectTransform rectObj = obj.GetComponent<RectTransform>();
		// Only x and y change; the z of the local position is kept.
		Vector3 v = rectObj.localPosition;
		v.x = x;
		v.y = y;
		rectObj.localPosition = v;
	}

	public static void SetPosition(Image image, float x, float y) {
		RectTransform rectObj = image.gameObject.GetComponent<RectTransform>();
		Vector3 v = rectObj.localPosition;
		v.x = x;
		v.y = y;
		rectObj.localPosition = v;
	}

	public static void SetPosition(Text text, float x, float y) {
		RectTransform rectObj = text.gameObject.GetComponent<RectTransform>();
		Vector3 v = rectObj.localPosition;
		v.x = x;
		v.y = y;
		rectObj.localPosition = v;
	}

	public static void SetAlpha(Image image, float value) {
		// Color is a struct, so it is copied, changed and written back.
		Color c = image.color;
		c.a = value;
		image.color = c;
	}

	public static void SetAlpha(Text text, float value) {
		Color c = text.color;
		c.a = value;
		text.color = c;
	}

	public static void SetMinSize(GameObject obj, float width, float height) {
		// Requires a LayoutElement on the object.
		LayoutElement layoutObj = obj.GetComponent<LayoutElement>();
		layoutObj.minWidth = width;
		layoutObj.minHeight = height;
	}

	public static void SetColor(Image image, string value) {
		image.color = ColorUtilities.ConvertHexToColor(value);
	}

	public static void SetColor(Text text, string value) {
		text.color = ColorUtilities.ConvertHexToColor(value);
	}
}
