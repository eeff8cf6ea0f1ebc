/*
 * Splits text on each '#', keeping empty pieces: "a##b" gives "a", an empty string and "b".
 */
using System.Collections.Generic;

public static class TextUtilities
{
	public static List<string> SeparateIntoLines(string text)
	{
		return new List<string>(text.Split(new string[] { "#" }, System.StringSplitOptions.None));
	}
}
