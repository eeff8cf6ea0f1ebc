/// <summary>
/// Holds one unit placement read from JSON: a name and an x position, with the short keys n and p
/// overriding name and posX; posX stays 0 when absent.
/// </summary>
public class AreaUnitData
{
	public string name;

	public float posX;

	public void Deserialize(JSONObject jsonObject)
	{
		this.name = string.Empty;
        if (jsonObject["name"] != null) {
			this.name = jsonObject["name"].str;
		}
        if (jsonObject["n"] != null) {
            this.name = jsonObject["n"].str;
        }
        if (jsonObject["posX"] != null) {
			this.posX = jsonObject["posX"].n;
		}
        if (jsonObject["p"] != null)
        {
            this.posX = jsonObject["p"].n;
        }
	}
}
