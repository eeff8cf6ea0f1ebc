/*
JSON example data:
"textCrawlData" : {
    "image" : "image to load",
	"voiceover" : "audio to play",
    "text" : "Lorem ipsum Eu consectetur et labore id."
}
*/
public class TextCrawlData
{
	public string image; // image path. Look in Resources/Images/TextCrawls to find your images
	public string text;
	public string voiceover; // sfx to play. Look in Resources/SFX to find your sfx
	
	public TextCrawlData()
	{
	}
	
	public void Deserialize(JSONObject jsonObj)
	{
		image = string.Empty;
		if (jsonObj["image"] != null)
		{
			image = jsonObj["image"].str;
		}
		if (jsonObj["i"] != null)
		{
			image = jsonObj["i"].str;
		}
		
		text = string.Empty;
		if (jsonObj["text"] != null)
		{
			text = jsonObj["text"].str;
		}
		if (jsonObj["t"] != null)
		{
			text = jsonObj["t"].str;
		}
		
		if (!string.IsNullOrEmpty(text))
		{ // fix the text
			// Order matters: literal backslash-n pairs become line breaks first, then any
			// remaining backslashes are dropped; reversed, "\n" would turn into a plain "n".
			text = text.Replace("\\n", "\n"); // fix line breaks
			text = text.Replace("\\", string.Empty); // sometimes extra \ are added
		}
		
		voiceover = string.Empty;
		if (jsonObj["voiceover"] != null)
		{
			voiceover = jsonObj["voiceover"].str;
		}
		if (jsonObj["v"] != null)
		{
			voiceover = jsonObj["v"].str;
		}
	}
}
