/*
 * Shows a full-screen image whose text scrolls up from below the screen while a voiceover plays,
 * then fades out and destroys itself. SetTextCrawlData fades the panel in and parks the text below
 * the screen. When that fade ends, HandleEndAnimation starts the crawl. When the text move ends,
 * HandleEndTextAnimation fades the panel's alpha to zero, and that second end of uiAnimator raises
 * OnEventEndTextCrawl and destroys the object. fadeOut tells those two endings apart.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*
Our TextCrawl prefab works with the narrative json
that then gets sent to NarrativeManager which
instantiates it when needed
*/
public class TextCrawl : SpriteComponent
{
	public delegate void EventEndTextCrawl();
	public event EventEndTextCrawl OnEventEndTextCrawl;
	
	private TextCrawlData textCrawlData;
	private Image image;
	private GameObject overlay;
	private TextMeshProUGUI text;
	private UIAnimator uiAnimator;
	private UIAnimator textUiAnimator;
	private UIAnimator overlayUiAnimator;
	/// <summary>
	/// Seconds added to the voiceover length, so the crawl lasts that much longer than the audio.
	/// </summary>
	private float durationBuffer = 4f;
	/// <summary>
	/// Extra distance beyond half the screen height, so the text starts and ends fully off screen.
	/// </summary>
	private float buffer = 20f; // buffer so the text can be just off the screen
	private bool fadeOut;
	
	private void Awake()
	{
		SetUp();
		SetUpUIAnimators();
		LoadSprites("Images/TextCrawls");
	}
	
	private void SetUp()
	{
		image = gameObject.GetComponent<Image>();
		overlay = transform.Find("Overlay").gameObject;
		text = transform.Find("Text").GetComponent<TextMeshProUGUI>();
	}
	
	private void SetUpUIAnimators()
	{
		uiAnimator = gameObject.GetComponent<UIAnimator>();
		textUiAnimator = transform.Find("Text").GetComponent<UIAnimator>();
		overlayUiAnimator = transform.Find("Overlay").GetComponent<UIAnimator>();
	}
	
	private void OnEnable()
	{
		// Relies on Awake having already set the animators, which Unity runs before OnEnable.
		uiAnimator.OnEventEndAnimation += HandleEndAnimation;
		textUiAnimator.OnEventEndAnimation += HandleEndTextAnimation;
	}
	
	private void OnDisable()
	{
		if (uiAnimator != null)
		{
			uiAnimator.OnEventEndAnimation -= HandleEndAnimation;
		}
		if (textUiAnimator != null)
		{
			textUiAnimator.OnEventEndAnimation -= HandleEndTextAnimation;
		}
	}
	
	private void HandleEndAnimation()
	{
		if (fadeOut)
		{
			if (OnEventEndTextCrawl != null)
			{
				OnEventEndTextCrawl();
			}
			
			fadeOut = false;
			Destroy(gameObject);
		}
		else
		{
			PlayTextCrawl();
		}
	}
	
	private void HandleEndTextAnimation()
	{
		fadeOut = true;
		uiAnimator.CanvasGroupAlphaTo(0f, 0.4f);
	}
	
	public void SetTextCrawlData(TextCrawlData value)
	{
		textCrawlData = value;
		image.sprite = GetSprite(textCrawlData.image);
		
		fadeOut = false;
		gameObject.SetActive(true);
		overlay.SetActive(false);
		
		uiAnimator.FadeIn(3f, true);
		
		SpriteUtilities.SetPosition(text.gameObject, text.transform.localPosition.x, -(Screen.height/2 + buffer));
	}
	
	private void PlayTextCrawl()
	{
		overlay.SetActive(true);
		overlayUiAnimator.FadeIn(1f, true);
		
		float yPosition;
		
		text.text = textCrawlData.text;
		text.ForceMeshUpdate();
		
		// With screen height 1080, text height 600 and buffer 20, the text starts at -560 and
		// moves to 1160.
		yPosition = Screen.height/2 + text.bounds.size.y + buffer;
		
		Audio.Instance.PlayVO(textCrawlData.voiceover, "TextCrawls");
		
		AudioClip audioclip = Audio.Instance.GetAudioClip(textCrawlData.voiceover, "", "VOs/TextCrawls");
		// move the text towards the top of the screen by the height of the textCrawl + buffer
		textUiAnimator.MoveTo(text.transform.localPosition.x, yPosition, audioclip.length + durationBuffer); 
	}

}
