/// <summary>
/// Holds one connector's data read from JSON: id, name, sector, target area, item and sound. Each
/// string field defaults to empty. The fields id, name, targetArea and sfx also accept the short
/// keys i, n, a and s, which override the long key when both are present. Here s means sfx, while
/// in AreaData it means sector.
/// </summary>
public class ConnectorData
{
	public string id;

	public string name;

	public string sector;

	public string targetArea;

	public string item;

	public string sfx;

	public void Deserialize(JSONObject jsonObject) {
		this.id = string.Empty;
        if (jsonObject["id"] != null) {
            this.id = jsonObject["id"].str;
        }
        if (jsonObject["i"] != null)
        {
            this.id = jsonObject["i"].str;
        }
		this.name = string.Empty;
        if (jsonObject["name"] != null) {
            this.name = jsonObject["name"].str;
        }
        if (jsonObject["n"] != null) {
            this.name = jsonObject["n"].str;
        }
		this.sector = string.Empty;
        if (jsonObject["sector"] != null) {
			this.sector = jsonObject["sector"].str;
		}
		this.targetArea = string.Empty;
        if (jsonObject["targetArea"] != null) {
			this.targetArea = jsonObject["targetArea"].str;
		}
        if (jsonObject["a"] != null) {
            this.targetArea = jsonObject["a"].str;
        }
		this.item = string.Empty;
        if (jsonObject["item"] != null) {
			this.item = jsonObject["item"].str;
		}
		this.sfx = string.Empty;
        if (jsonObject["sfx"] != null) {
            this.sfx = jsonObject["sfx"].str;
        }
        if (jsonObject["s"] != null) {
            this.sfx = jsonObject["s"].str;
        }
	}
}
