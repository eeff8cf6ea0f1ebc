/*
 * These tests exercise picking up, using, combining, splitting and dropping items, and keyed
 * doors, in the Game scene by walking and clicking as a player would. Walk holds the Horizontal
 * axis right, and the frame counts match the gaps at ten frames a unit, so 60 frames take Clea
 * from -10 to the candle at -4. PickUp builds on Walk to answer Yes to an item prompt. Select
 * opens the inventory only when it is closed. Items returns the player's item ids in their slot
 * order, so every inventory assertion is order sensitive.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Items and the inventory, driven as the player does in the Game scene (Clea starts at -10 in the entrance:
// candle at -4, lens at 4, frame at 10, brass key at 14, the great hall's door at 19; Clea has three item slots).
public class ItemTests
{
    private static GameRun Walk(GameRun run, int frames)
    {
        // The five trailing frames let the held axis release and the movement settle before the
        // next input.
        return run.Axis("Horizontal", 1, frames).Frames(5);
    }

    private static GameRun PickUp(GameRun run, int frames)
    {
        // The prompt gets 20 frames to appear after Fire1, and 15 frames after Yes let it close.
        return Walk(run, frames).Press("Fire1").Frames(20).Click("YesButton").Frames(15);
    }

    // Opens the inventory and selects the nth item.
    private static GameRun Select(GameRun run, int nth)
    {
        // Pressing Inventory while it is open closes it, as the end of FailTexts relies on, so
        // this checks the pause flag first.
        if (!StatusGlobals.Instance.inventory)
        {
            run.Press("Inventory").Frames(10);
        }
        // The "#n" suffix names the nth ItemSlot clone's Item child, counting from 1 in these
        // tests.
        return run.Click("ItemSlot(Clone)/Item#" + nth).Frames(5);
    }

    private static List<string> Items()
    {
        // The ids come from each item's "id" string, in the order UnitItemsManager keeps them for
        // Clea's unit data.
        return UnitItemsManager.Instance.GetUnitItems(UnitManager.Instance.player.GetComponent<Unit>().GetUnitData()).Select(i => i.GetString("id")).ToList();
    }

    [Fact]
    public void ItemsLieBobbingAndArePickedUpOrLeft()
    {
        GameRun run = new GameRun("Game").Frames(50);
        string before = run.Show();
        Assert.Contains("item candle at (-4.00, 0.95)", before);
        // Twenty frames move the candle's y from 0.95 to 0.93 while x stays at -4; that change is
        // the bob.
        Assert.Contains("item candle at (-4.00, 0.93)", run.Frames(20).Show());

        Walk(run, 60).Press("Fire1").Frames(200);
        string prompt = run.Show();
        Assert.Contains("Item  sprite=items_candle", prompt);
        Assert.Contains("\"Pick up the mana candle?\"", prompt);
        Assert.Contains("YesButton", prompt);
        run.Click("YesButton").Frames(5);
        // Yes removes the item from the world and adds it to the inventory within five frames.
        Assert.DoesNotContain("item candle", run.Show());
        Assert.Equal(new[] { "candle" }, Items());

        // Eighty frames cover the 8 units to the lens; answering No keeps it in the world and out
        // of the inventory.
        Walk(run, 80).Press("Fire1").Frames(20).Click("NoButton").Frames(15);
        Assert.Contains("item lens", run.Show());
        Assert.Equal(new[] { "candle" }, Items());

        // Pressing Fire1 again at the same spot prompts again, so an item that was left can still
        // be taken.
        run.Press("Fire1").Frames(20).Click("YesButton").Frames(15);
        PickUp(run, 60);
        Walk(run, 40).Press("Fire1").Frames(300);
        string full = run.Show();
        // With three slots full, the brass key prompt only informs: it offers OkButton and no
        // YesButton, and the key stays on the floor.
        Assert.Contains("\"There is no space for the brass key.\"", full);
        Assert.Contains("OkButton", full);
        Assert.DoesNotContain("YesButton", full);
        run.Click("OkButton").Frames(5);
        Assert.Contains("item brass_key", run.Show());
        Assert.Equal(new[] { "candle", "lens", "frame" }, Items());
        run.AssertNoException();
    }

    [Fact]
    public void InventoryUsesCombinesSplitsAndDrops()
    {
        GameRun run = PickUp(PickUp(new GameRun("Game").Frames(50), 60), 80);
        run.Press("Inventory").Frames(10);
        float x = UnitManager.Instance.player.transform.position.x;
        Walk(run, 20);
        // While the inventory is open, holding Horizontal does not move the player.
        Assert.Equal(x, UnitManager.Instance.player.transform.position.x);
        string open = run.Show();
        Assert.Contains("Item  sprite=items_candle", open);
        Assert.Contains("Item  sprite=items_lens", open);
        // With nothing selected, UseButton is disabled.
        Assert.Contains("UseButton  sprite=blank [button, disabled]", open);

        Select(run, 1).Frames(300);
        string candle = run.Show();
        Assert.Contains("\"A stub of blue wax. Its flame burns cold and shows what hides in the dark.\"", candle);
        // Replace strips carriage returns so the multi-line expectation matches on any line
        // ending; the selected slot shows an Open backdrop at alpha 0.4.
        Assert.Contains("Open  sprite=blank alpha=0.4\n            Item  sprite=items_candle", candle.Replace("\r", ""));
        Assert.Contains("DropButton  sprite=blank [button]\n", candle.Replace("\r", ""));
        run.Click("UseButton").Frames(5);
        string lit = run.Show();
        Assert.DoesNotContain("Inventory(Clone)", lit);
        // Using the candle closes the inventory, consumes the candle and sets the lantern colour
        // to (0, 0.25, 1).
        Assert.Contains("lantern=(0.00, 0.25, 1.00)", lit);
        Assert.Equal(new[] { "lens" }, Items());

        PickUp(run, 60);
        // Combine takes the selected item first and the clicked item second, so lens plus frame
        // becomes a single spyglass.
        Select(run, 1).Click("CombineButton").Click("ItemSlot(Clone)/Item#2").Frames(5);
        Assert.Equal(new[] { "spyglass" }, Items());
        Assert.Contains("Item  sprite=items_spyglass", run.Show());

        Select(run, 1).Click("SplitButton").Frames(5);
        // Splitting restores the parts in the order lens, then frame.
        Assert.Equal(new[] { "lens", "frame" }, Items());

        Select(run, 2).Click("DropButton").Frames(5);
        Assert.Equal(new[] { "lens" }, Items());
        // The dropped frame lands at the player's x, formatted to two decimals as Show prints it.
        Assert.Contains("item frame at (" + UnitManager.Instance.player.transform.position.x.ToString("0.00"), run.Show());

        Select(run, 1).Press("Cancel").Frames(5);
        Assert.Contains("Inventory(Clone)", run.Show());
        // The first Cancel only clears the selection, since the inventory stays open and Use is
        // disabled again; the second closes it and unpauses.
        Assert.Contains("UseButton  sprite=blank [button, disabled]", run.Show());
        run.Press("Cancel").Frames(5);
        Assert.DoesNotContain("Inventory(Clone)", run.Show());
        Assert.False(StatusGlobals.Instance.GetPaused());
        run.AssertNoException();
    }

    [Fact]
    public void FailTexts()
    {
        // Clea holds candle, lens and frame, which fills all three slots.
        GameRun run = PickUp(PickUp(PickUp(new GameRun("Game").Frames(50), 60), 80), 60);
        Select(run, 2).Click("UseButton").Frames(200);
        Assert.Contains("\"That cannot be used here.\"", run.Show());
        // A failed use shows its text and consumes nothing.
        Assert.Equal(new[] { "candle", "lens", "frame" }, Items());

        Select(run, 1).Click("CombineButton").Click("ItemSlot(Clone)/Item#2").Frames(200);
        Assert.Contains("\"These items do not combine.\"", run.Show());
        Assert.Equal(new[] { "candle", "lens", "frame" }, Items());
        // SplitButton is disabled for the candle, which has no parts.
        Assert.Contains("SplitButton  sprite=blank [button, disabled]", run.Show());

        run.Press("Cancel");
        // Cancel clears the selection; lens and frame then combine into a spyglass, and Inventory
        // closes the panel so Clea can walk.
        Select(run, 2).Click("CombineButton").Click("ItemSlot(Clone)/Item#3").Press("Inventory").Frames(15);
        PickUp(run, 40);
        // The combine freed a slot, so the brass key, 40 frames on at 14, now fits.
        Assert.Equal(new[] { "candle", "spyglass", "brass_key" }, Items());
        Select(run, 2).Click("SplitButton").Frames(200);
        Assert.Contains("\"There is no space to split this item.\"", run.Show());
        // With all three slots full, the spyglass cannot split into two items, and the inventory
        // is unchanged.
        Assert.Equal(new[] { "candle", "spyglass", "brass_key" }, Items());
        run.AssertNoException();
    }

    // Clea takes the candle and the brass key to the study door, then the skeleton key to the clock room door.
    [Fact]
    public void KeysOpenLockedDoorsOnlyRepeatKeysStayOwnedItemsDoNotRespawn()
    {
        // 180 frames cover the 18 units from the candle to the brass key, so Clea holds candle
        // then brass_key.
        GameRun run = PickUp(PickUp(new GameRun("Game").Frames(50), 60), 180);
        UnitData clea = UnitManager.Instance.player.GetComponent<Unit>().GetUnitData();
        string Area() => AreaManager.Instance.GetDictUnitDataAreaData(clea).id;
        Walk(run, 50).Press("Fire1").Frames(45).Press("Fire1").Frames(45);
        string back = run.Show();
        Assert.Equal("entrance", Area());
        Assert.DoesNotContain("item candle", back);
        // Back in the entrance, the candle she took is still gone while the lens she left remains.
        Assert.Contains("item lens", back);

        run.Press("Fire1").Frames(45);
        Walk(run, 350).Press("Fire1").Frames(150);
        Assert.Equal("great_hall", Area());
        Select(run, 2).Click("UseButton").Frames(15);
        // Using the brass key at the study door empties the door's required item and consumes the
        // key.
        Assert.Equal("", AreaManager.Instance.GetArea("great_hall").GetConnector("study_door").GetComponent<Door>().GetItem());
        Assert.Equal(new[] { "candle" }, Items());

        PickUp(Walk(run, 70).Press("Fire1").Frames(45), 310);
        Walk(run, 150);
        Select(run, 2).Click("UseButton").Frames(15);
        Assert.Equal("", AreaManager.Instance.GetArea("gallery").GetConnector("clock_room_door").GetComponent<Door>().GetItem());
        // The skeleton key opens the clock room door but stays in the inventory.
        Assert.Equal(new[] { "candle", "skeleton_key" }, Items());
        run.Press("Fire1").Frames(45);
        Assert.Equal("clock_room", Area());
        run.AssertNoException();
    }
}
