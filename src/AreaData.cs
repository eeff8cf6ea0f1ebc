/*
 * Fills an area description from a JSON object, accepting both a full key and a short key for most
 * fields. The short key is read after the long one, so when both are present the short key wins;
 * for example, {"id":"a","i":"b"} gives id b. Connector and unit entries are parsed by their own
 * classes and collected here.
 */
using System.Collections.Generic;

public class AreaData
{
	public string id;

	public string name;

	public string sector;

	public int floor;

	public Dictionary<string, ConnectorData> dictConnectorData;

	public List<AreaUnitData> areaUnitDataList;

	public List<string> items;

	public string music;

	public string material;

	public void Deserialize(JSONObject jsonObject) {
		this.id = string.Empty;
        if (jsonObject["id"] != null) {
            this.id = jsonObject["id"].str;
        }
        if (jsonObject["i"] != null) {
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
        if (jsonObject["s"] != null) {
            this.sector = jsonObject["s"].str;
        }
		// Floor defaults to -1 when neither key is given, and the JSON number is truncated to an
		// int.
		this.floor = -1;
        if (jsonObject["floor"] != null) {
			this.floor = (int)jsonObject["floor"].n;
		}
        if (jsonObject["f"] != null) {
            this.floor = (int)jsonObject["f"].n;
        }
		// Entries under dictConnectorData and c go into one dictionary keyed by connector id, so a
		// later entry with the same id replaces an earlier one.
		this.dictConnectorData = new Dictionary<string, ConnectorData>();
        if (jsonObject["dictConnectorData"] != null) {
            this.DeserializeDictConnectorData(jsonObject["dictConnectorData"]);
        }
        if (jsonObject["c"] != null) {
            this.DeserializeDictConnectorData(jsonObject["c"]);
        }
		// Units from both keys are appended to the same list in the order read.
		this.areaUnitDataList = new List<AreaUnitData>();
        if (jsonObject["units"] != null) {
			this.DeserializeAreaUnitDataList(jsonObject["units"]);
		}
        if (jsonObject["u"] != null) {
            this.DeserializeAreaUnitDataList(jsonObject["u"]);
        }
		// Items have no short key and are stored as plain id strings.
		this.items = new List<string>();
        if (jsonObject["items"] != null) {
			this.DeserializeItems(jsonObject["items"]);
		}
		this.music = string.Empty;
        if (jsonObject["music"] != null) {
			this.music = jsonObject["music"].str;
		}
        if (jsonObject["m"] != null) {
            this.music = jsonObject["m"].str;
        }
		this.material = string.Empty;
        if (jsonObject["material"] != null) {
			this.material = jsonObject["material"].str;
		}
        if (jsonObject["ma"] != null) {
            this.material = jsonObject["ma"].str;
        }
	}

	private void DeserializeItems(JSONObject jsonObject)
	{
		foreach (JSONObject itemJsonObj in jsonObject)
		{
			this.items.Add(itemJsonObj.str);
		}
	}

	private void DeserializeAreaUnitDataList(JSONObject jsonObject)
	{
		foreach (JSONObject areaUnitJsonObj in jsonObject)
		{
			AreaUnitData areaUnitData = new AreaUnitData();
			areaUnitData.Deserialize(areaUnitJsonObj);
			this.areaUnitDataList.Add(areaUnitData);
		}
	}

	private void DeserializeDictConnectorData(JSONObject jsonObject)
	{
		foreach (JSONObject connectorJsonObj in jsonObject)
		{
			ConnectorData connectorData = new ConnectorData();
			connectorData.Deserialize(connectorJsonObj);
			this.dictConnectorData[connectorData.id] = connectorData;
		}
	}
}
