using System.Collections.Generic;
using UnityEngine;

/*
Reads the narrative json, so be very careful
when editing the narrative json
*/
public class NarrativeData
{	
	public string id; // HAS to be the same as the file name
	public string name;
	public bool seen;
	public bool showControls; // should controls be enabled during the narrative
	public string sectorFile; // sector this narrative data will run on
	public string nextSector; // the next sector which will automatically load after the narrative ends
	public List<NarrativeEventData> narrativeEventDataList;
	
	public NarrativeData()
	{
		
	}
	
	public void Deserialize(JSONObject jsonObj)
	{
		if (jsonObj != null)
		{
			// There are two ways of defining each piece of data aka long tied and short hand
			// the shorthand allows for smaller file size, but harder to read and create data
			// Users can use either version to create the narrative file
		
			// I did it this way since we might need to add more info later on
			// the dictionaries are also continuously growing
			id = string.Empty;
			if (jsonObj["id"] != null)
			{
				// id becomes the key in NarrativeManager's dictionary; two files with the same id
				// leave only the one loaded last.
				id = jsonObj["id"].str;
			}
			if (jsonObj["i"] != null)
			{
				id = jsonObj["i"].str;
			}
			
			name = string.Empty;
			if (jsonObj["name"] != null)
			{
				name = jsonObj["name"].str;
			}
			if (jsonObj["n"] != null)
			{
				name = jsonObj["n"].str;
			}
			
			sectorFile = string.Empty;
			if (jsonObj["sectorFile"] != null)
			{
				sectorFile = jsonObj["sectorFile"].str;
			}
			if (jsonObj["sf"] != null)
			{
				sectorFile = jsonObj["sf"].str;
			}
			
			nextSector = string.Empty;
			if (jsonObj["nextSector"] != null)
			{
				nextSector = jsonObj["nextSector"].str;
			}
			if (jsonObj["ns"] != null)
			{
				nextSector = jsonObj["ns"].str;
			}
			
			showControls = false;
			if (jsonObj["showControls"] != null)
			{
				showControls = jsonObj["showControls"].b;
			}
			if (jsonObj["sc"] != null)
			{
				showControls = jsonObj["sc"].b;
			}
			
			narrativeEventDataList = new List<NarrativeEventData>();
			if (jsonObj["narrativeEvents"] != null)
			{
				// Both "narrativeEvents" and "e" append to the same list, so a file using both
				// gets the long-key events followed by the shorthand ones.
				DeserializeNarrativeEventDataList(jsonObj["narrativeEvents"]);
			}
			if (jsonObj["e"] != null)
			{
				DeserializeNarrativeEventDataList(jsonObj["e"]);
			}
			
			// Each narrative needs a fade event, since that is what ends it and loads nextSector.
			// The check passes if any event fades, not only the last, so an earlier fade stops the
			// extra one from being added.
			if (!DetermineLastNarrativeEventDataHasFade())
			{
				CreateFadeNarrativeEventData(); // if we don't have a fade on the last event create fade and end the sector
			}
		}
	}
	
	// create a fade event data
	private void CreateFadeNarrativeEventData()
	{
		// The appended event carries only the fade flag; every other field keeps its default.
		NarrativeEventData nEventData = new NarrativeEventData();
		nEventData.fade = true;
		narrativeEventDataList.Add(nEventData);
	}
	
	// determine if any NarrativeEventData we have has fade set to true. If not create fade below
	private bool DetermineLastNarrativeEventDataHasFade()
	{
		if (narrativeEventDataList == null)
		{
			return false;
		}
	
		foreach (NarrativeEventData eventData in narrativeEventDataList)
		{
			if (eventData == null)
			{
				continue;
			}
			
			if (eventData.fade)
			{
				return true;
			}
		}
		
		return false;
	}
	
	// narrativeJSONObj is an array
	private void DeserializeNarrativeEventDataList(JSONObject narrativeJSONObj)
	{
		foreach (JSONObject jsonObj in narrativeJSONObj)
		{
			NarrativeEventData narrativeEventData = new NarrativeEventData();
			narrativeEventData.Deserialize(jsonObj);
			narrativeEventDataList.Add(narrativeEventData);
		}
	}
}
