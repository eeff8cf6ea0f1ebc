using UnityEngine;

/*
JSON example data:
"cameraData": {
    "position": {
        "x": 10,
        "y": 10
    },
	"instant" : true,
    "zoom": 1.5,
    "target": "target name",
    "followTarget": "target name"
}
*/
public class CameraData
{
	public Vector2 position; // used to move the camera directly
	public bool instant;
	public float zoom; // camera zoom. 1f is default zoom
	public string target; // target name. Target objects are default objects found in area prefabs
	public string followTarget; // target name. Camera will follow target object
	
	public CameraData()
	{
	}
	
	public void Deserialize(JSONObject jsonObj)
	{
		// int.MinValue marks an axis as unset; PerformCameraData keeps the camera's current value
		// for any axis still at this sentinel.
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
		
		// Same sentinel for zoom: an unset zoom skips ZoomTo entirely.
		zoom = int.MinValue;
		if (jsonObj["zoom"] != null)
		{
			zoom = jsonObj["zoom"].n;
		}
		if (jsonObj["z"] != null)
		{
			zoom = jsonObj["z"].n;
		}
		
		if (jsonObj["instant"] != null)
		{
			instant = jsonObj["instant"].b;
		}
		if (jsonObj["i"] != null)
		{
			instant = jsonObj["i"].b;
		}
		
		target = string.Empty;
		if (jsonObj["target"] != null)
		{
			target = jsonObj["target"].str;
		}
		if (jsonObj["t"] != null)
		{
			target = jsonObj["t"].str;
		}

		followTarget = string.Empty;
		if (jsonObj["followTarget"] != null)
		{
			followTarget = jsonObj["followTarget"].str;
		}
		if (jsonObj["f"] != null)
		{
			followTarget = jsonObj["f"].str;
		}
	}
	
	private void DeserializePosition(JSONObject jsonObj)
	{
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
	
}
