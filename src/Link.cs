/*
 * ClickLink passes the url field to Application.OpenURL.
 */
using UnityEngine;

public class Link : MonoBehaviour {
	public string url;

	public void ClickLink() {
		Application.OpenURL(url);
	}
}
