/// <summary>
/// Holds a spawn's id read from JSON, where key "i" overrides "id", and its given area.
/// </summary>
public class SpawnData {
	public string id;
	public string area;

	public void Deserialize(JSONObject jsonObj, string areaValue) {
		if (jsonObj == null) return;
		id = string.Empty;
		if (jsonObj["id"] != null) id = jsonObj["id"].str;if (jsonObj["i"] != null) id = jsonObj["i"].str;
		area = areaValue;
	}
}
