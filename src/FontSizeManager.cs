/*
 * Lazily found singleton holding the smallest and largest font size per language, which
 * FontSizeHandler reads. Its dictionaries are created, and English registered at 5 to 100, on the
 * first Instance access.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontSizeManager : Manager {
	public Dictionary<string, int> dictLanguagesSmallest;
	public Dictionary<string, int> dictLanguagesLargest;

	static FontSizeManager _me;
	public static FontSizeManager Instance {
		get {
			if (_me == null) {
				_me = FindObjectOfType<FontSizeManager>();
				_me.dictLanguagesSmallest = new Dictionary<string, int>();
				_me.dictLanguagesLargest = new Dictionary<string, int>();
				_me.AddLanguage(Languages.ENGLISH, 5, 100);
			}
			return _me;
		}
	}

	void AddLanguage(string language, int smallest, int largest) {
		dictLanguagesSmallest[language] = smallest;
		dictLanguagesLargest[language] = largest;
	}

	public override void Load() {
		base.Load();
		LoadComplete(true);
	}
}
