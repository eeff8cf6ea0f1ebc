/*
 * Holds one line of dialogue read from JSON. Deserialize fills each field from its long key, falls
 * back to a one-letter key, and then to a default. Items from both "entries" and "en" are appended
 * to one list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogue
{
	public string id;
	public string name;
	public string emotion; // neutral, question, anxious, good, sad
	public string line;
	public bool flashback;
	public string vo;
	public int block;

	public List<string> entries;

	public void Deserialize(JSONObject jsonObj)
	{
		if (jsonObj["id"] != null)
		{
			id = jsonObj["id"].str;
		}
		else if (jsonObj["i"] != null)
		{
			id = jsonObj["i"].str;
		}
		else
		{
			id = string.Empty;
		}

		if (jsonObj["name"] != null)
		{
			name = jsonObj["name"].str;
		}
		else if (jsonObj["n"] != null)
		{
			name =jsonObj["n"].str;
		}
		else
		{
			name = string.Empty;
		}

		if (jsonObj["emotion"] != null)
		{
			emotion = jsonObj["emotion"].str;
		}
		else if (jsonObj["e"] != null)
		{
			emotion = jsonObj["e"].str;
		}
		else
		{
			// With no emotion key the value is the neutral constant rather than an empty string.
			emotion = Emotions.NEUTRAL;
		}

		if (jsonObj["line"] != null)
		{
			line = jsonObj["line"].str;
		}
		else if (jsonObj["l"] != null)
		{
			line = jsonObj["l"].str;
		}
		else
		{
			line = string.Empty;
		}

		// Block has no short-key fallback, and the cast truncates the JSON number toward zero, so
		// 2.7 becomes 2.
		if (jsonObj["block"] != null)
		{
			block = (int)jsonObj["block"].n;
		}
		else
		{
			block = 0;
		}

		// The list is rebuilt on each call, so deserializing twice does not pile up entries;
		// long-key items come first, then short-key items.
		entries = new List<string>();

		if (jsonObj["entries"] != null)
		{
			foreach (JSONObject entryObj in jsonObj["entries"])
			{
				entries.Add(entryObj.str);
			}
		}

		if (jsonObj["en"] != null)
		{
			foreach (JSONObject entryObj in jsonObj["en"])
			{
				entries.Add(entryObj.str);
			}
		}

		// Unlike the other fields, flashback is left as it was when the key is absent, so a new
		// object keeps false.
		if (jsonObj["flashback"] != null)
		{
			flashback = jsonObj["flashback"].b;
		}

		if (jsonObj["vo"] != null)
		{
			vo = jsonObj["vo"].str;
		}
		else if (jsonObj["v"] != null)
		{
			vo = jsonObj["v"].str;
		}
		else
		{
			vo = string.Empty;
		}
	}
}
