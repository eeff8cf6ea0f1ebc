using UnityEngine;

/*
JSON example object data
{
    "id": "unit name or area object name",
    "direction": "left", or "right"
    "exp": "happy",
    "pose": "sassy",
    "state": "dance",
	"sfx" : "someSfx.wav",
	"follow" : "unit name",
	"unfollow" : true,
	"instantPosition" : {
        "x": -1022.5,
        "y": -158.5
    },
	"position" : {
        "x": 0,
        "y": 0
    }
	"movePosition": {
        "x": -325.5,
        "y": -130.5
    },
}
*/

public class StageDirection
{
	public string id; // if this is a unit, expression, pose, state will be called, otherwise it is an area object
	public string direction; // flip unit vector, unused for area object
	public string exp; // unit expression, unused for area object
	public string pose; // unit pose, unused for area object
	public string state; // unit state, unused for area object
	public string sfx; // sound effect
	public string follow; // name of the unit we want to follow ex boss, id OR anywhere, so long as it is a unit and name matches
	public bool unfollow; // bool indicting whether to stop following unit
	public Vector2 instantPosition; // Used to instantly move the unit to this position
	public Vector2 position; // instantly move the unit to this position, will rest state
	public Vector2 movePosition; // Used to move the unit to this position
	
	public StageDirection()
	{		
	}
	
	/// <summary>
	/// A null jsonObj leaves every field at its default: strings null and positions (0, 0), not the
	/// int.MinValue sentinel.
	/// </summary>
	public void Deserialize(JSONObject jsonObj)
	{
		if (jsonObj != null)
		{
			// There are two ways of defining each piece of data aka long tied and shorthand
			// the shorthand allows for smaller file size, but harder to read and create data
			
			// I did it this way since we might need to add more info later on
			id = string.Empty;
			if (jsonObj["id"])
			{
				id = jsonObj["id"].str;
			}
			if (jsonObj["i"])
			{
				id = jsonObj["i"].str;
			}
			
			direction = string.Empty;
			if (jsonObj["direction"])
			{
				direction = jsonObj["direction"].str;
			}
			if (jsonObj["d"])
			{
				direction = jsonObj["d"].str;
			}
			
			exp = string.Empty;
			if (jsonObj["exp"])
			{
				exp = jsonObj["exp"].str;
			}
			if (jsonObj["e"])
			{
				exp = jsonObj["e"].str;
			}
			
			// pose and state have no shorthand key; "p" is taken by position and "s" by sfx.
			pose = string.Empty;
			if (jsonObj["pose"])
			{
				pose = jsonObj["pose"].str;
			}
			
			state = string.Empty;
			if (jsonObj["state"])
			{
				state = jsonObj["state"].str;
			}
			
			sfx = string.Empty;
			if (jsonObj["sfx"])
			{
				sfx = jsonObj["sfx"].str;
			}
			// Shorthand keys are read last and win when both forms are present.
			if (jsonObj["s"])
			{
				sfx = jsonObj["s"].str;
			}
			
			follow = string.Empty;
			if (jsonObj["follow"])
			{
				follow = jsonObj["follow"].str;
			}
			if (jsonObj["fo"])
			{
				follow = jsonObj["fo"].str;
			}
			
			unfollow = false;
			if (jsonObj["unfollow"])
			{
				unfollow = jsonObj["unfollow"].b;
			}
			if (jsonObj["uf"])
			{
				unfollow = jsonObj["uf"].b;
			}
			
			// int.MinValue marks an unset axis, as in CameraData.
			instantPosition.x = int.MinValue;
			instantPosition.y = int.MinValue;
			if (jsonObj["instantPosition"] != null)
			{
				DeserializeInstantPosition(jsonObj["instantPosition"]);
			}
			if (jsonObj["ip"] != null)
			{
				DeserializeInstantPosition(jsonObj["ip"]);
			}
			
			position.x = int.MinValue;
			position.y = int.MinValue;
			if (jsonObj["position"] != null)
			{
				DeserializePosition(jsonObj["position"]);
			}
			if (jsonObj["p"] != null)
			{
				DeserializePosition(jsonObj["p"]);
			}
			
			movePosition.x = int.MinValue;
			movePosition.y = int.MinValue;
			if (jsonObj["movePosition"] != null)
			{
				DeserializeMovePosition(jsonObj["movePosition"]);
			}
			if (jsonObj["m"] != null)
			{
				DeserializeMovePosition(jsonObj["m"]);
			}
		}
	}
	
	// Position is a fancy object so it gets separate functions
	// In this case, instant position needs these lines
	// same for DeserializePosition and DeserializeMovePosition
	private void DeserializeInstantPosition(JSONObject jsonObj)
	{
		// Unlike DeserializePosition and DeserializeMovePosition, a missing axis is left untouched
		// instead of reset, so with both "instantPosition" and "ip" present, an axis absent from
		// "ip" keeps its value from "instantPosition".
		if (jsonObj["x"] != null)
		{
			instantPosition.x = jsonObj["x"].n;
		}
		
		if (jsonObj["y"] != null)
		{
			instantPosition.y = jsonObj["y"].n;
		}
	}
	
	private void DeserializePosition(JSONObject jsonObj)
	{
		// A missing axis is reset to the sentinel, so a later "p" object without x clears an x
		// given by "position".
		if (jsonObj["x"] != null)
		{
			position.x = jsonObj["x"].n;
		}
		else
		{
			position.x = int.MinValue;
		}
		
		if (jsonObj["y"] != null)
		{
			position.y = jsonObj["y"].n;
		}
		else
		{
			position.y = int.MinValue;
		}
	}
	
	private void DeserializeMovePosition(JSONObject jsonObj)
	{
		if (jsonObj["x"] != null)
		{
			movePosition.x = jsonObj["x"].n;
		}
		else
		{
			movePosition.x = int.MinValue;
		}
		
		if (jsonObj["y"] != null)
		{
			movePosition.y = jsonObj["y"].n;
		}
		else
		{
			movePosition.y = int.MinValue;
		}
	}
}
