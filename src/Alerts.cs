/*
 * Keeps a queue of alerts under this object and shows one at a time: new alerts are created from
 * the prefab path and appended, the first is shown at once, and when the shown alert starts hiding
 * it leaves the list and the next in line is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class Alerts : MonoBehaviour
{
	private List<Alert> alerts;
	private Alert currentAlert;
	private int height = 50;

	public string directory = "Prefabs/UI/Alert";

	public void AddAlert(string text)
	{
		if (alerts == null)
		{
			alerts = new List<Alert>();
		}

		Alert alert = AddAlertScript(AddAlertPrefab(), text);

		if (currentAlert == null)
		{
			SetAlert(alert);
		}
	}

	private GameObject AddAlertPrefab()
	{
		GameObject obj = UIUtilities.CreatePrefab(directory, transform);

		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);

		return obj;
	}

	private Alert AddAlertScript(GameObject prefab, string text)
	{
		Alert alert = prefab.GetComponent<Alert>();
		alert.OnEventHide += HandleOnEventHide;
		alert.OnEventHidden += DestroyAlert;
		alert.SetText(text);

		alerts.Add(alert);

		return alert;
	}

	private void OnDestroy()
	{
		if (alerts != null)
		{
			foreach (Alert alert in alerts)
			{
				DestroyAlert(alert);
			}
		}
	}

	private void HandleOnEventHide(Alert alert)
	{
		// Removing first means alerts[0] is the oldest alert still waiting.
		alerts.Remove(alert);
		currentAlert = null;

		if (alerts.Count > 0)
		{
			SetAlert(alerts[0]);
		}
	}

	private void DestroyAlert(Alert alert)
	{
		// Unhooks both handlers before destroying the Alert component.
		alert.OnEventHide -= HandleOnEventHide;
		alert.OnEventHidden -= DestroyAlert;

		Destroy(alert);
	}

	private void SetAlert(Alert value)
	{
		currentAlert = value;
		currentAlert.Show();
	}
}
