using System.Collections.Generic;
using UnityEngine;

public class NarrativeManager : SaveLoadManager
{
	public static string narrativeToLoad = "narrative_intro";
	
	private Dictionary<string, NarrativeData> dictNarrativeData;
	private NarrativeData narrativeData;
	private NarrativeEventData narrativeEventData;
	private int index; // index of the current NarrativeEventData
	private UIAnimator areaFader;
	private UIAnimator fader;
	private TextCrawl textCrawl;
	private SpeechBubble speechBubble;
	private Area area;
	private bool areaFading;
	private static NarrativeManager _me;
	private float areaFadeTime = 0.25f;
	
	public static NarrativeManager Instance
	{ get
		{
			if (_me == null)
			{
				// Initialize assigns _me, so a NarrativeManager must already exist in the scene
				// before Instance is first used.
				GameObject.FindObjectOfType<NarrativeManager>().Initialize();
			}
			
			return _me;
		}
	}
	
	private void Awake()
	{
		SetFileName("narratives");
	}

	private void Initialize()
	{
		_me = GameObject.FindObjectOfType<NarrativeManager>();
		
		if (_me.fader == null)
		{
			fader = GameObject.Find("Canvas/Fader").GetComponent<UIAnimator>();
		}
		
		_me.areaFader = UIUtilities.CreatePrefab("Prefabs/UI/Fader", GameObject.Find("Canvas").transform).AddComponent<Fader>();
		_me.areaFader.GetComponent<Fader>().autoFade = false;
		_me.areaFader.OnEventEndAnimation += EndAreaFade;
		_me.areaFader.gameObject.name = "AreaFader";
		
		_me.dictNarrativeData = new Dictionary<string, NarrativeData>();
		
		foreach (string uri in JSONUtilities.DetermineUris("narrative"))
		{
			NarrativeData nData = new NarrativeData();
			nData.Deserialize(JSONUtilities.LoadJSON(uri));
			// Narratives are keyed by the id inside each file, not by its uri; a later file with
			// the same id replaces the earlier one, and SetUp looks up narrativeToLoad by this id.
			dictNarrativeData[nData.id] = nData;
		}
		
		CameraManager.Instance.GetPanCamera().OnEventPanComplete += HandleEventPanComplete;
	}
	
	public override void CreateData()
	{
		_me.data = new Dictionary<string, bool>();
	}
	
	public override void Load()
	{
		if (_me == null)
		{
			Initialize();
		}
	
		base.Load();
		
		LoadComplete(true);
	}
	
	private void CheckSeen()
	{
		if (data.ContainsKey(narrativeData.id) && data[narrativeData.id])
		{
			return;
		}
		
		narrativeData.seen = true;
		data[narrativeData.id] = true;
		Save();
	}
	
	private void OnDestroy()
	{
		if (areaFader != null)
		{
			areaFader.OnEventEndAnimation -= EndAreaFade;
		}
		
		if (textCrawl != null)
		{
			textCrawl.OnEventEndTextCrawl -= _me.EndTextCrawl;
		}
		
		CameraManager.Instance.GetPanCamera().OnEventPanComplete -= HandleEventPanComplete;
	}
	
	public void SetUp()
	{
		SetNarrativeData(dictNarrativeData[narrativeToLoad]);
	}
	
	public void SetNarrativeData(NarrativeData value)
	{
		narrativeData = value;
		CameraManager.Instance.SetFollowTarget(null);
		AreaManager.sectorToLoad = narrativeData.sectorFile;
		AreaManager.Instance.SetUp();
		// -1 so the first NextEvent lands on index 0.
		index = -1;
		CheckSeen();
		NextEvent();
	}
	
	public NarrativeData GetNarrativeData()
	{
		return narrativeData;
	}
	
	private void EndAreaFade()
	{
		areaFader.FadeOut(areaFadeTime); // fade out our fader
		areaFading = false;
		// skipFadeCheck lets NextEvent destroy the old area and load the new one now that the
		// screen is covered, instead of starting another fade.
		NextEvent(true);
	}
	
	private void NextEvent(bool skipFadeCheck = false)
	{
		DialogueManager.Instance.ClearSpeechBubble();
		
		int tempIndex = index + 1;
		
		if (tempIndex < narrativeData.narrativeEventDataList.Count)
		{ // we have events left to read through
			narrativeEventData = narrativeData.narrativeEventDataList[tempIndex];
			narrativeEventData.ready = false;
			CheckMusic();
			
			if (!string.IsNullOrEmpty(narrativeEventData.area))
			{ // load a new area if the area in narrativeEventData is unique
				if (area == null || area.GetAreaData().id != narrativeEventData.area)
				{ // the area is different now
					if (area != null)
					{
						if (!skipFadeCheck)
						{ // wait until fader is done to move to the next level
							areaFading = true;
							areaFader.FadeIn(areaFadeTime);
							return;
						}
						else
						{
							AreaManager.Instance.DestroyArea(area);// remove our old area
						}
					}

					area = AreaManager.Instance.SetAreaData(AreaManager.Instance.dictAreaData[narrativeEventData.area]);
				}
			}

			// index only advances here, after the area check; when NextEvent returns early to
			// fade, the same event is read again from EndAreaFade.
			index = tempIndex;
		
			if (narrativeEventData.fade)
			{ // end the narrative
				// EndNarrative starts a fade but does not return; the rest of this event still
				// runs.
				EndNarrative();
			}
		
			if (textCrawl != null)
			{
				textCrawl.gameObject.SetActive(narrativeEventData.textCrawlData != null);
				
				if (narrativeEventData.textCrawlData != null)
				{
					textCrawl.SetTextCrawlData(narrativeEventData.textCrawlData);
					// An existing crawl is reused for the new data, and this return skips spawns,
					// camera and stage directions for the event.
					return;
				}
			}
			
			if (narrativeEventData.spawnDataList != null)
			{
				PerformSpawnDataList(narrativeEventData.spawnDataList);
			}
		
			if (narrativeEventData.cameraData != null)
			{
				PerformCameraData(narrativeEventData.cameraData);
			}
			else
			{
				PerformStageDirections();
			}
			
			// instantiate textCrawl after we have done all the things above
			// so it is drawn on top of any dialogue and overlay
			if (narrativeEventData.textCrawlData != null)
			{
				textCrawl = UIUtilities.CreatePrefab("DalveRexSystem/Narrative/Resources/Prefabs/TextCrawl", transform).GetComponent<TextCrawl>();
				textCrawl.SetTextCrawlData(narrativeEventData.textCrawlData);
				textCrawl.OnEventEndTextCrawl += EndTextCrawl;
			}
		}
	}
	
	private void CheckMusic()
	{
		if (narrativeEventData == null || string.IsNullOrEmpty(narrativeEventData.music))
		{
			return;
		}
		
		Audio.Instance.PlayMusicList(narrativeEventData.music);
	}
	
	private void PerformStageDirections()
	{
		StageDirectionManager.Instance.Reset();
		
		if (narrativeEventData.stageDirections != null)
		{ // perform all stage directions in the narrativeEventData
			foreach (StageDirection stageDirection in narrativeEventData.stageDirections)
			{
				StageDirectionManager.Instance.PerformStageDirection(stageDirection);
			}
		}
		
		CheckNextDialogue(); // after the stage directions are done, perform the dialogue
		// ready is set only here, so Update waits until stage directions have run, which after a
		// camera pan means after HandleEventPanComplete.
		narrativeEventData.ready = true;
	}

	private void CheckNextDialogue()
	{
		bool next = false;
	
		if (narrativeEventData.dialogues == null)
		{
			return;
		}
		
		foreach (Dialogue dialogue in narrativeEventData.dialogues)
		{
			// With no current bubble the first dialogue is queued; otherwise the loop skips up to
			// the bubble's dialogue and queues the one after it. If none follows, or the bubble's
			// dialogue is not in this list, speechBubble ends up null and the event may advance.
			if (!next && speechBubble != null)
			{
				if (speechBubble.GetDialogue() ==  dialogue)
				{ // Find our dialogue tracking index. Once we find it, flag next
					next = true;
				}
				continue;
			}
			else
			{ // handleEventNext will trigger this
				next = true;
			}
			
			if (next)
			{
				if (speechBubble != null)
				{ // we now have our dialogue tracking index so it is time to get rid of our old speech bubble
					Destroy(speechBubble.gameObject);
				}

				DialogueManager.Instance.ClearSpeechBubble();
				speechBubble = DialogueManager.Instance.QueueDialogue(dialogue);
				speechBubble.OnEventNext += HandleEventNext;
				
				return;
			}
		}
		
		speechBubble = null;
	}
	
	// our speech bubble is done. Drop it and check if we have another to read
	private void HandleEventNext(SpeechBubble speechBubble)
	{
		// The parameter shadows the field; this unsubscribes the bubble that raised the event.
		speechBubble.OnEventNext -= HandleEventNext;
		CheckNextDialogue();
	}

	protected override void Update()
	{
		base.Update();
		
		if (areaFading)
		{
			return;
		}
		
		// Determine if we are potentially ready to move to the next NarrativeEventData
		// NarrativeEventData gets flagged as ready if we did stage directions and dialogue
		// calls them
		if (narrativeEventData != null && narrativeEventData.ready)
		{
			CheckNextEventReady();
		}
	}
	
	private void CheckNextEventReady()
	{
		if (narrativeData == null)
		{
			return;
		}
		
		// Found speech bubbles to read, can't move to the next NarrativeEventData yet
		if (speechBubble != null)
		{
			return;
		}
		
		// dialogueOnly events advance once dialogue is done, ignoring sfx, the animation queue and
		// any text crawl.
		if (narrativeEventData != null && narrativeEventData.dialogueOnly)
		{ // don't bother with stage directions, just move to the next event
			NextEvent();
			return;
		}
		
		// Can't move to next NarrativeEventData yet. Sfx is still playing
		if (StageDirectionManager.Instance.audioSource != null && StageDirectionManager.Instance.audioSource.isPlaying)
		{
			return;
		}
		
		if (StageDirectionManager.Instance.animationQueue > 0)
		{
			return;
		}
		
		// If there is a textCrawl it is our responsiblity to end it
		if (textCrawl != null)
		{
			return;
		}
		
		NextEvent();
	}
	
	private void EndTextCrawl()
	{
		if (textCrawl == null)
		{
			return;
		}
		
		textCrawl.OnEventEndTextCrawl -= EndTextCrawl;
		textCrawl = null;
	}
	
	private void PerformSpawnDataList(List<SpawnData> spawnDataList)
	{
		foreach (SpawnData spawnData in spawnDataList)
		{
			UnitManager.Instance.SpawnUnit(spawnData);
		}
	}
	
	private void PerformCameraData(CameraData cameraData)
	{
		bool moveCamera = false;
	
		// setup a new view
		if (!string.IsNullOrEmpty(cameraData.target))
		{ // find the target and pan to it
			moveCamera = true;
			CameraManager.Instance.PanTo(FindTarget(cameraData.target).transform.localPosition, 1f);
		}
		
		if (!string.IsNullOrEmpty(cameraData.followTarget))
		{ // find the target and follow it
			CameraManager.Instance.SetFollowTarget(FindTarget(cameraData.followTarget));
		}
		
		if (cameraData.zoom != int.MinValue)
		{
			CameraManager.Instance.ZoomTo(cameraData.zoom, 1f);
		}
		
		if (!DataUtilities.GetVectorNull(cameraData.position))
		{ // perform camera moves first
			Vector2 position = Camera.main.transform.localPosition;
			// Axes left at int.MinValue keep the camera's current value, e.g. position {x: 10}
			// moves to x = 10 at the current y.
			if (cameraData.position.x != int.MinValue)
			{
				position.x = cameraData.position.x;
			}
			
			if (cameraData.position.y != int.MinValue)
			{
				position.y = cameraData.position.y;
			}
			
			if (cameraData.instant)
			{
				SpriteUtilities.SetPosition(Camera.main.gameObject, position.x, position.y);
			}
			else
			{
				moveCamera = true;
				CameraManager.Instance.PanTo(position, 1f);
			}
		}
		
		// A pending pan defers stage directions to HandleEventPanComplete; an instant move or a
		// zoom alone runs them straight away.
		if (!moveCamera)
		{
			PerformStageDirections();
		}
	}
	
	private void HandleEventPanComplete()
	{
		// Pans that finish outside the narrative status do not trigger stage directions.
		if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE)
		{
			PerformStageDirections();
		}
	}

	private GameObject FindTarget(string value)
	{
		return GameObject.Find(UIUtilities.ConvertFirstLetterToUpper(value));
	}
	
	private void EndNarrative()
	{
		AreaManager.sectorToLoad = narrativeData.nextSector;
		
		if (fader == null)
		{
			fader = GameObject.Find("Canvas/Fader").GetComponent<UIAnimator>();
		}
		
		Audio.Instance.FadeMusic(-1);
		fader.FadeIn(3f);
	}
}
