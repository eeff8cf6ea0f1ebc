using System.Collections.Generic;
using System.Linq;
using Xunit;

// The rules the game rests on, through its own classes over its own data (Game scene joins the managers).
public class RuleTests
{
    /// <summary>
    /// This static is shared by the tests, and each test sets it again from its own run.
    /// </summary>
    static Dictionary<string, AreaData> areas;

    /// <summary>
    /// The route excludes the start and ends at the target. No route gives an empty string.
    /// </summary>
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
        AddSector(JSONUtilities.LoadJSON("Data/Sectors/sectors_exit"));
        Assert.Equal("great_hall gallery clock_room road", Route("entrance", "road"));
        Assert.Equal("clock_room", Route("road", "clock_room"));
    }

    static void AddSector(JSONObject sector)
    {
        foreach (JSONObject json in sector["areas"]) {
            AreaData areaData = new AreaData();
            areaData.Deserialize(json);
            // Every area takes its sector from the file's "sector" field.
            areaData.sector = sector["sector"].str;
            areas[areaData.id] = areaData;
        }
    }

    // Areas "id floor target target*..." of a sector (* a door locked by an item)
    static void AddSector(string sector, params string[] areaLines)
    {
        foreach (string[] words in areaLines.Select(line => line.Split(' '))) {
            // For example, "a4 0 a3 b1*" gives a4 on floor 0 with connectors "a3" and "b1*". The
            // "b1*" connector targets b1 and needs item "key", and its id keeps the star.
            AreaData areaData = new AreaData { id = words[0], sector = sector, floor = int.Parse(words[1]), dictConnectorData = new Dictionary<string, ConnectorData>() };
            foreach (string target in words.Skip(2)) {
                areaData.dictConnectorData[target] = new ConnectorData { id = target, targetArea = target.TrimEnd('*'), item = target.EndsWith("*") ? "key" : null };
            }
            areas[areaData.id] = areaData;
        }
    }

    [Fact]
    public void RoutesWalkEveryAreaBetweenClimbOnlyFreeStairsAndLeaveADeadEndSector()
    {
        new GameRun("Game").Frames(2).AssertNoException();
        areas = AreaManager.Instance.dictAreaData;
        // This is the manager's own dictionary, so the rest of this run sees only the areas added
        // below.
        areas.Clear();
        AddSector("one", "a1 0 a2 x1", "a2 0 a1 a3", "a3 0 a2 a4", "a4 0 a3 b1*", "b1 1 a4*");
        AddSector("two", "x1 0 a1 y1 z1");
        AddSector("three", "y1 0 x1");
        AddSector("four", "z1 0 x1 w1");
        AddSector("five", "w1 0 z1");

        Assert.Equal("a2 a3 a4", Route("a1", "a4"));
        Assert.Equal("a2 a3 a4 b1", Route("a1", "b1")); // no free stair up: through the locked one, as through a locked door
        // Both x1 branches, y1 and z1, are one step away. Only z1 leads on to w1.
        Assert.Equal("x1 z1 w1", Route("a1", "w1")); // sector three leads nowhere
    }

    [Fact]
    public void DataReadsLongAndShortKeysAndAUnitWithoutANeutralExpGetsOne()
    {
        UnitData unit = new UnitData();
        // Long and short field names must read alike: "name"/"n", "string"/"s", "bool".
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
        // A missing neutral expression is appended after the given ones, and any parts not given
        // are neutral.
        Assert.Equal(new[] { "scared:up/wide/neutral", "neutral:neutral/neutral/neutral" },
            unit.dictExps.Values.Select(exp => exp.name + ":" + exp.brows + "/" + exp.eyes + "/" + exp.mouth));

        // An item without a name is named by its id; its label and description are its label keys.
        ItemData item = new ItemData();
        item.Deserialize(new JSONObject(@"[{""n"": ""id"", ""s"": ""lens""}]"));
        // The label keys are built from the id: "lens" gives "i_lens_l" and "i_lens_d".
        Assert.Equal(new[] { "lens", "i_lens_l", "i_lens_d" }, new[] { "name", "label", "description" }.Select(item.GetString));
    }

    [Fact]
    public void APairCombinesEitherWayOtherPairsDoNotAndOnlyACombinedItemSplits()
    {
        new GameRun("Game").Frames(2).AssertNoException();
        UnitData clea = UnitManager.Instance.dictUnitData["clea"];
        Dictionary<string, ItemData> items = ItemManager.Instance.dictItemData;
        List<ItemData> owned = UnitItemsManager.Instance.GetUnitItems(clea);
        // Owned reads the list fetched once, so it reflects later gives and splits only while the
        // manager keeps changing that same list.
        string Owned() => string.Join(" ", owned.Select(itemData => itemData.GetString("id")));
        foreach (string id in new[] { "frame", "lens", "candle" }) {
            UnitItemsManager.Instance.GiveItem(clea, items[id]);
        }

        // Neither a non-pair nor an item paired with itself combines, and both leave the items
        // untouched.
        Assert.False(CombineManager.Instance.CombineItems(clea, items["lens"], items["candle"]));
        Assert.False(CombineManager.Instance.CombineItems(clea, items["lens"], items["lens"]));
        Assert.Equal("frame lens candle", Owned());
        Assert.True(CombineManager.Instance.CombineItems(clea, items["frame"], items["lens"]));
        // Both parts go and the combined item is added at the end.
        Assert.Equal("candle spyglass", Owned());

        Assert.Equal(CombineManager.SPLIT_FAIL, CombineManager.Instance.Split(clea, items["candle"]));
        // With true, the split reports success but leaves the items as they are.
        Assert.Equal(CombineManager.SPLIT_SUCCESS, CombineManager.Instance.Split(clea, items["spyglass"], true));
        Assert.Equal("candle spyglass", Owned());
        Assert.Equal(CombineManager.SPLIT_SUCCESS, CombineManager.Instance.Split(clea, items["spyglass"]));
        // The parts come back at the end, in the order lens then frame.
        Assert.Equal("candle lens frame", Owned());
        Assert.True(CombineManager.Instance.CombineItems(clea, items["lens"], items["frame"]));
        Assert.Equal("candle spyglass", Owned());

        // No room for the parts: the combined item stays.
        clea.GetStat("itemSlots").f = 2;
        // With 2 slots, candle and spyglass already fill them. Splitting would need 3 slots.
        Assert.Equal(CombineManager.SPLIT_FAIL_NO_SPACE, CombineManager.Instance.Split(clea, items["spyglass"]));
        Assert.Equal("candle spyglass", Owned());
        UnitItemsManager.Instance.GiveItem(clea, items["lens"]);
        // With no free slot, the give is dropped.
        Assert.Equal("candle spyglass", Owned());

        // A unit in no area takes an item all the same.
        UnitData stranger = new UnitData();
        // This unit has 1 slot and was never placed in an area.
        stranger.Deserialize(new JSONObject(@"[{""n"": ""id"", ""s"": ""stranger""}, {""n"": ""itemSlots"", ""f"": 1}]"));
        UnitItemsManager.Instance.GiveItem(stranger, items["lens"]);
        Assert.Equal(new[] { items["lens"] }, UnitItemsManager.Instance.GetUnitItems(stranger));
    }
}
