using System.Collections.Generic;

/*
JSON example data:
{
	"area" : "area_other",
	"fade" : false,
	"dialogueOnly" : true,
	"music" : "prologue_chaos.wav",
	"units" : ["unit 1", "unit 2", "unit 3"],
	"spawnDataList": [
		{
		}
	],
	"cameraData": {
		"position": {
			"x": 0,
			"y": 0
		},
		"instant" : true,
		"zoom": 1,
		"target": "hero",
		"followTarget": "hero"
	},
	"textCrawlData": {
		"image": "start",
		"voiceover": "start_vo",
		"text": "An area of more promise."
	},
	"dialogues": [
		{
		}
	],
	"stageDirections" : [
		{
			"id" : "Jack",
			"direction": "right",
			"exp" : "happy",
			"pose" : "sassy",
			"state" : "dance",
			"sfx" : "start",
			"follow" : "hero",
			"unfollow": true,
			"instantPosition" : {
				"x" : 0,
				"y" : 0
			},
			"position" : {
				"x" : 0,
				"y" : 0
			},
			"movePosition" : {
				"x" : 0,
				"y" : 0
			}
		}
	]
}
*/

public class NarrativeEventData
{
	public string area; // area to load
	public bool ready; // flag to tell the NarrativeManager we are ready to move to the next NarrativeEventData
	public bool fade; // when true, the narrative will end and move to the nextSector stored in NarrativeData
	public bool dialogueOnly; // skip stage directions if this is true
	public List<string> units; // artificial objects, can be used by stage directions. Useful for making the scene feel alive
	public List<SpawnData> spawnDataList; // units to spawn into the area
	public CameraData cameraData; // camera control
	public TextCrawlData textCrawlData; // data to display the text crawl
	public List<Dialogue> dialogues; // list of dialogue to display
	public List<StageDirection> stageDirections; // control of the area objects
	public string music; // Music to play during narrative
	
	public NarrativeEventData()
	{
	}
	
	public void Deserialize(JSONObject jsonObj)
	{
		// There are two ways of defining each piece of data aka long tied and shorthand
		// the shorthand allows for smaller file size, but harder to read and create data
		
		area = string.Empty;
		if (jsonObj["area"] != null)
		{
			area = jsonObj["area"].str;
		}
		if (jsonObj["a"] != null)
		{
			area = jsonObj["a"].str;
		}
		
		fade = false;
		if (jsonObj["fade"] != null)
		{
			fade = jsonObj["fade"].b;
		}
		// Shorthand keys are scoped to this object: "f" here is fade, while inside cameraData it
		// means followTarget, and "t" here is the text crawl but the target in CameraData.
		if (jsonObj["f"] != null)
		{
			fade = jsonObj["f"].b;
		}
		
		dialogueOnly = false;
		if (jsonObj["dialogueOnly"] != null)
		{
			dialogueOnly = jsonObj["dialogueOnly"].b;
		}
		if (jsonObj["do"] != null)
		{
			dialogueOnly = jsonObj["do"].b;
		}
		
		units = new List<string>();
		if (jsonObj["units"] != null)
		{
			DeserializeUnits(jsonObj["units"]);
		}
		if (jsonObj["u"] != null)
		{
			DeserializeUnits(jsonObj["u"]);
		}
		
		if (jsonObj["spawnDataList"] != null)
		{
			// area is read above on purpose: each SpawnData receives the event's area, so moving
			// this block before the area read would pass an empty string.
			DeserializeSpawnDataList(jsonObj["spawnDataList"], area);
		}
		if (jsonObj["spawn"] != null)
		{
			DeserializeSpawnDataList(jsonObj["spawn"], area);
		}
		
		// cameraData, textCrawlData, spawnDataList, dialogues and stageDirections stay null when
		// their keys are absent; NarrativeManager treats null as nothing to do, and a null
		// cameraData sends it straight to the stage directions.
		if (jsonObj["cameraData"] != null)
		{
			DeserializeCameraData(jsonObj["cameraData"]);
		}
		if (jsonObj["c"] != null)
		{
			DeserializeCameraData(jsonObj["c"]);
		}

		if (jsonObj["textCrawlData"] != null)
		{
			DeserializeTextCrawlData(jsonObj["textCrawlData"]);
		}
		if (jsonObj["t"] != null)
		{
			DeserializeTextCrawlData(jsonObj["t"]);
		}
		
		if (jsonObj["dialogues"] != null)
		{
			DeserializeDialogues(jsonObj["dialogues"]);
		}
		if (jsonObj["d"] != null)
		{
			DeserializeDialogues(jsonObj["d"]);
		}
		
		if (jsonObj["stageDirections"] != null)
		{
			DeserializeStageDirections(jsonObj["stageDirections"]);
		}
		if (jsonObj["s"] != null)
		{
			DeserializeStageDirections(jsonObj["s"]);
		}
		
		// When neither key is present music stays null and CheckMusic leaves the current music
		// alone.
		if (jsonObj["music"] != null)
		{
			music = jsonObj["music"].str;
		}
		if (jsonObj["m"] != null)
		{
			music = jsonObj["m"].str;
		}
		
	}
	
	private void DeserializeUnits(JSONObject jsonObj)
	{
		// A fresh list is made on every call, so when both "units" and "u" are present only the
		// "u" entries survive. Spawns, dialogues and stage directions work the same way.
		units = new List<string>();
		foreach (JSONObject unit in jsonObj)
		{
			units.Add(unit.str);
		}
	}
	
	private void DeserializeSpawnDataList(JSONObject jsonObj, string area)
	{
		spawnDataList = new List<SpawnData>();
		
		foreach (JSONObject spawn in jsonObj)
		{
			SpawnData spawnData = new SpawnData();
			spawnData.Deserialize(spawn, area);
			
			spawnDataList.Add(spawnData);
		}
	}
	
	// cameraJSonObj is an object
	private void DeserializeCameraData(JSONObject jsonObj)
	{
		cameraData = new CameraData();
		cameraData.Deserialize(jsonObj);
	}

	// textCrawlJSonObj is an object
	private void DeserializeTextCrawlData(JSONObject jsonObj)
	{
		textCrawlData = new TextCrawlData();
		textCrawlData.Deserialize(jsonObj);
	}
	
	// dialoguesJSonObj is an array
	private void DeserializeDialogues(JSONObject jsonObj)
	{
		dialogues = new List<Dialogue>();
		foreach (JSONObject dialogueJsonObj in jsonObj)
		{
			Dialogue dialogue = new Dialogue();
			dialogue.Deserialize(dialogueJsonObj);
			
			dialogues.Add(dialogue);
		}
	}
	
	// stageDirectionsJsonObj is an array
	private void DeserializeStageDirections(JSONObject stageDirectionsJsonObj)
	{
		stageDirections = new List<StageDirection>();
		
		foreach (JSONObject stageDirectionJsonObj in stageDirectionsJsonObj)
		{
			StageDirection stageDirection = new StageDirection();
			stageDirection.Deserialize(stageDirectionJsonObj);
			
			stageDirections.Add(stageDirection);
		}
	}
}
