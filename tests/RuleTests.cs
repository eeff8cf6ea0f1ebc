using System.Collections.Generic;
using System.Linq;
using Xunit;

// The rules the jobs rest on, through the game's own classes over its own data (Game scene joins the managers).
public class RuleTests
{
    static Dictionary<string, AreaData> areas;

    static string Route(string from, string to)
    {
        List<AreaData> route = RouteManager.Instance.DetermineClosestRoute(areas[from], areas[to]);
        // Each step goes through a connector of the step before it.
        AreaData previous = areas[from];
        foreach (AreaData step in route) {
            Assert.Contains(previous.dictConnectorData.Values, connector => connector.targetArea == step.id);
            previous = step;
        }
        return string.Join(" ", route.Select(areaData => areaData.id));
    }

    [Fact]
    public void RoutesGoThroughConnectorsOnTheFloorUpTheStairsAndIntoAnotherSector()
    {
        new GameRun("Game").Frames(2).AssertNoException();
        areas = AreaManager.Instance.dictAreaData;

        // Same floor: a neighbour directly, a room behind the hall (its key door counts as a way).
        Assert.Equal("great_hall", Route("entrance", "great_hall"));
        Assert.Equal("great_hall study", Route("entrance", "study"));
        Assert.Equal("", Route("study", "entrance")); // out of it none, while its door is locked (the butler stays in)
        // Another floor: up through the hall's stairs and along the gallery, and back down.
        Assert.Equal("great_hall gallery clock_room", Route("entrance", "clock_room"));
        Assert.Equal("gallery great_hall entrance", Route("clock_room", "entrance"));

        // Another sector, held as AreaManager.SetUp holds a sector.
        JSONObject exit = JSONUtilities.LoadJSON("Data/Sectors/sectors_exit");
        foreach (JSONObject json in exit["areas"]) {
            AreaData areaData = new AreaData();
            areaData.Deserialize(json);
            areaData.sector = exit["sector"].str;
            areas[areaData.id] = areaData;
        }
        Assert.Equal("great_hall gallery clock_room road", Route("entrance", "road"));
        Assert.Equal("clock_room", Route("road", "clock_room"));
    }

    [Fact]
    public void DataReadsLongAndShortKeysAndAUnitWithoutANeutralExpGetsOne()
    {
        UnitData unit = new UnitData();
        unit.Deserialize(new JSONObject(@"[{""name"": ""id"", ""string"": ""moth""}, {""n"": ""speed"", ""f"": 0.5},
            {""name"": ""size"", ""x"": 3, ""y"": 6}, {""n"": ""route"", ""list"": [""hall"", ""attic""]}, {""name"": ""player"", ""bool"": true},
            {""name"": ""poses"", ""poses"": [{""name"": ""idle""}, {""n"": ""fly"", ""a"": ""fly_fast""}]},
            {""name"": ""exps"", ""e"": [{""n"": ""scared"", ""b"": ""up"", ""eyes"": ""wide""}]}]"));
        Assert.Equal("moth", unit.GetString("id"));
        Assert.Equal(0.5f, unit.GetFloat("speed"));
        Assert.Equal((3f, 6f), (unit.GetStat("size").x, unit.GetStat("size").y));
        Assert.Equal(new[] { "hall", "attic" }, unit.GetList("route"));
        Assert.True(unit.GetBool("player"));
        Assert.Equal(new[] { "idle:idle", "fly:fly_fast" }, unit.dictPoses.Values.Select(pose => pose.name + ":" + pose.animation));
        Assert.Equal(new[] { "scared:up/wide/neutral", "neutral:neutral/neutral/neutral" },
            unit.dictExps.Values.Select(exp => exp.name + ":" + exp.brows + "/" + exp.eyes + "/" + exp.mouth));

        // An item without a name is named by its id; its label and description are its label keys.
        ItemData item = new ItemData();
        item.Deserialize(new JSONObject(@"[{""n"": ""id"", ""s"": ""lens""}]"));
        Assert.Equal(new[] { "lens", "i_lens_l", "i_lens_d" }, new[] { "name", "label", "description" }.Select(item.GetString));
    }

    [Fact]
    public void APairCombinesEitherWayOtherPairsDoNotAndOnlyACombinedItemSplits()
    {
        new GameRun("Game").Frames(2).AssertNoException();
        UnitData clea = UnitManager.Instance.dictUnitData["clea"];
        Dictionary<string, ItemData> items = ItemManager.Instance.dictItemData;
        List<ItemData> owned = UnitItemsManager.Instance.GetUnitItems(clea);
        string Owned() => string.Join(" ", owned.Select(itemData => itemData.GetString("id")));
        foreach (string id in new[] { "frame", "lens", "candle" }) {
            UnitItemsManager.Instance.GiveItem(clea, items[id]);
        }

        Assert.False(CombineManager.Instance.CombineItems(clea, items["lens"], items["candle"]));
        Assert.False(CombineManager.Instance.CombineItems(clea, items["lens"], items["lens"]));
        Assert.Equal("frame lens candle", Owned());
        Assert.True(CombineManager.Instance.CombineItems(clea, items["frame"], items["lens"]));
        Assert.Equal("candle spyglass", Owned());

        Assert.Equal(CombineManager.SPLIT_FAIL, CombineManager.Instance.Split(clea, items["candle"]));
        Assert.Equal(CombineManager.SPLIT_SUCCESS, CombineManager.Instance.Split(clea, items["spyglass"], true));
        Assert.Equal("candle spyglass", Owned());
        Assert.Equal(CombineManager.SPLIT_SUCCESS, CombineManager.Instance.Split(clea, items["spyglass"]));
        Assert.Equal("candle lens frame", Owned());
        Assert.True(CombineManager.Instance.CombineItems(clea, items["lens"], items["frame"]));
        Assert.Equal("candle spyglass", Owned());

        // No room for the parts: the combined item stays.
        clea.GetStat("itemSlots").f = 2;
        Assert.Equal(CombineManager.SPLIT_FAIL_NO_SPACE, CombineManager.Instance.Split(clea, items["spyglass"]));
        Assert.Equal("candle spyglass", Owned());
    }
}
