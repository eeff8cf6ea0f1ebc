/*
 * Checks each enemy's behaviour in the Game scene by starting a fresh GameRun, feeding it input
 * frame by frame, and reading three things: the Show dump, the logged output lines, and the live
 * state in UnitManager and AreaManager. The helpers build on each other: UnlockStudy reuses
 * GoToGreatHall, and both carry on whatever run they are given. Some tests rewrite area, connector
 * or door data through OnEventSceneReady. The handler is hooked after the load call but before any
 * frame is stepped, so the changes are in place once the scene is ready.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The enemies of the clock tower: butler (Chaser) locked in the study (brass key), warden (Patroller) and maid
// (Fleer) in the gallery upstairs, the tripwire (Spawner) in the great hall, the moth in the entrance beside Clea.
public class EnemyTests
{
    /// <summary>
    /// Looked up fresh on every call, because a unit can leave the scene; the maid test relies on
    /// this returning null.
    /// </summary>
    private static Unit Unit(string id) => UnitManager.Instance.GetUnit(id);

    /// <summary>
    /// The null-conditional gives null instead of throwing when the unit has no area data.
    /// </summary>
    private static string AreaOf(string id) => AreaManager.Instance.GetUnitAreaData(id)?.id;

    // Clea walks (or runs) right through the entrance door into the great hall
    private static GameRun GoToGreatHall(GameRun run, string button = null)
    {
        // The optional button, such as Run, is held only for the walk and released before Fire1,
        // so the door press happens with it up.
        if (button != null) Host.SetButton(button, true);
        run.Axis("Horizontal", 1, 280);
        if (button != null) Host.SetButton(button, false);
        // Fire1 at the door, then 60 frames so the fade can finish in the great hall.
        return run.Press("Fire1").Frames(60);
    }

    // Clea picks up the brass key, walks to the study door and uses the key on it from the inventory
    private static GameRun UnlockStudy(GameRun run)
    {
        // Walks 240 frames right to the key, presses Fire1 on it and accepts the prompt with
        // YesButton.
        run.Axis("Horizontal", 1, 240).Press("Fire1").Frames(20).Click("YesButton").Frames(15);
        // GoToGreatHall's 280 frames run into the entrance's right bound at the door. In the hall,
        // 350 more frames bring Clea to the study door.
        GoToGreatHall(run).Axis("Horizontal", 1, 350);
        // The brass key is the only item held at this point, so it sits in the first slot.
        return run.Press("Inventory").Frames(10).Click("ItemSlot(Clone)/Item#1").Click("UseButton").Frames(15);
    }

    [Theory]
    [InlineData("RestartButton", "Game")]
    [InlineData("ExitButton", "Menu")]
    public void ButlerLetOutOfTheStudyComesThroughTheDoorCatchesCleaAndLoseMenuRestartsOrExits(string button, string scene)
    {
        GameRun run = UnlockStudy(new GameRun("Game").Frames(50));
        Assert.Equal("study", AreaOf("butler")); // kept in while the door was locked
        Assert.Contains("[sound] unlocked", run.output);
        // Polls at most 40 × 50 = 2000 frames and stops early once the lose text appears.
        for (int i = 0; i < 40 && !run.Show().Contains("You were caught."); i++) run.Frames(50);
        Assert.Equal("great_hall", AreaOf("butler"));
        Assert.Contains("You were caught.", run.Show());
        Assert.True(StatusGlobals.Instance.GetPaused());

        run.Click(button).Frames(5);
        // Exit asks for confirmation before leaving.
        if (button == "ExitButton") run.Click("YesButton").Frames(5);
        Assert.Equal(scene, Host.SceneName);
        // Restart counts 2 Game loads (the first load plus the restart); exiting counts one Menu
        // load.
        Assert.Equal(scene == "Game" ? 2 : 1, run.output.Count(line => line == "[scene] " + scene));
        run.AssertNoException();
    }

    [Fact]
    public void MaidFleesDownstairsThreeTimesAsFastAndIsGone()
    {
        // with every door open (a fleer bound for a locked room waits at its door until it is unlocked)
        GameRun run = new GameRun("Game");
        // Clears the item on every connector and every Door so that no route is blocked by a
        // locked door.
        IMSceneManager.Instance.OnEventSceneReady += () => {
            foreach (AreaData area in AreaManager.Instance.dictAreaData.Values)
                foreach (ConnectorData connector in area.dictConnectorData.Values) connector.item = null;
            foreach (Door door in Object.FindObjectsOfType<Door>()) door.SetItem(null);
        };
        run.Frames(10);
        // Baseline x, taken after 10 frames once the maid has started fleeing.
        float x = Unit("maid").transform.localPosition.x;

        run.Frames(20);
        // Expects a shift of -0.05 × 3 × 20 = -3.00 over 20 frames, compared to 2 decimal places.
        Assert.Equal(-0.05f * 3 * 20, Unit("maid").transform.localPosition.x - x, 2);
        Assert.Contains("anim=flee", run.Show().Split('\n').First(line => line.Contains("unit maid")));

        string lastArea = null;
        // The area is recorded before each frame, so once the maid is removed lastArea still names
        // the last area she was in. The loop is capped at 600 frames.
        for (int i = 0; i < 600 && Unit("maid") != null; i++)
        {
            lastArea = AreaOf("maid");
            run.Frames(1);
        }
        Assert.Null(Unit("maid"));
        Assert.Equal(0, AreaManager.Instance.dictAreaData[lastArea].floor);
        Assert.DoesNotContain("unit maid", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void MaidWithNoWayOutOfASectorOfOneFloorStays()
    {
        GameRun run = new GameRun("Game");
        IMSceneManager.Instance.OnEventSceneReady += () => {
            // Every area is put on floor 0 and the gallery loses all its connectors, so the maid
            // has no lower floor and no way out.
            foreach (AreaData area in AreaManager.Instance.dictAreaData.Values) area.floor = 0;
            AreaManager.Instance.dictAreaData["gallery"].dictConnectorData.Clear();
        };
        run.Frames(10);
        Assert.Equal("gallery", AreaOf("maid"));
        run.AssertNoException();
    }

    [Fact]
    public void TripwireSpawnsTheShadeThroughTheEntranceDoorHeardQuieterAndLeftAndIsGone()
    {
        // The 46 frames past the great hall door take Clea onto the tripwire.
        GameRun run = GoToGreatHall(new GameRun("Game")).Axis("Horizontal", 1, 46);

        // The shade spawns in the entrance, next to Clea's area. It is expected at 0.60 volume,
        // against 1.00 for a spawn in her own area, and at a negative pan, which is to the left.
        Assert.Contains("[sound] shade_scream volume=0.60 pan=-0.38", run.output);
        // The tripwire is used up by spawning.
        Assert.Null(Unit("tripwire"));
        Assert.Equal("great_hall", AreaOf("shade"));
        Assert.Contains("unit shade at (-20.", run.Show());

        run.Frames(400);
        Assert.NotEqual("great_hall", AreaOf("shade")); // fled upstairs
        run.AssertNoException();
    }

    [Fact]
    public void CleaRunningIsHeardByTheWardenUpstairsWhoComesForHer()
    {
        GameRun run = new GameRun("Game").Frames(50);
        // Switching the warden off and on exercises the path a unit takes when its area is put
        // away and brought back.
        Unit("warden").gameObject.SetActive(false);
        Unit("warden").gameObject.SetActive(true);
        Host.SetButton("Run", true);
        // Running left, right and left again makes noise while leaving Clea near where she began.
        run.Axis("Horizontal", -1, 50).Axis("Horizontal", 1, 100).Axis("Horizontal", -1, 100);
        Host.SetButton("Run", false);

        Assert.Equal(new List<string> { "entrance" }, Unit("warden").GetUnitData().GetList("route"));
        // Waits at most 2000 frames for the warden to leave the gallery.
        for (int i = 0; i < 40 && AreaOf("warden") == "gallery"; i++) run.Frames(50);
        Assert.Equal("great_hall", AreaOf("warden"));
        run.AssertNoException();
    }

    [Fact]
    public void MothFluttersAboutItsPlace()
    {
        GameRun run = new GameRun("Game").Frames(10);
        HashSet<Vector3> seen = new HashSet<Vector3>();
        for (int i = 0; i < 20; i++)
        {
            run.Frames(20);
            Vector3 position = Unit("moth").transform.localPosition;
            // Each sample must stay within one unit of (5, 4).
            Assert.InRange(position.x, 4f, 6f);
            Assert.InRange(position.y, 3f, 5f);
            seen.Add(position);
        }
        // More than 10 distinct positions out of 20 samples shows the moth keeps moving.
        Assert.True(seen.Count > 10);
        Assert.Contains("anim=fly", run.Show());
        run.AssertNoException();
    }


    // The butler brought into the entrance: Clea out of its sensor, it patrols; in it, it runs at her
    [Theory]
    [InlineData(0, false)]
    [InlineData(100, true)]
    public void ChaserInCleasAreaAttacksWhenSheIsInItsSensorElsePatrols(int walk, bool caught)
    {
        GameRun run = new GameRun("Game").Frames(2);
        UnitData butler = Unit("butler").GetUnitData();
        // Moves the butler through the great hall's entrance_hall_door connector, which puts it in
        // Clea's area.
        AreaManager.Instance.PerformConnectToArea(butler, AreaManager.Instance.dictAreaData["great_hall"].dictConnectorData["entrance_hall_door"]);
        run.Frames(1);
        Unit("butler").gameObject.SetActive(false); // as when its area is put away and back
        Unit("butler").gameObject.SetActive(true);
        // At 0.1 units a frame, 100 frames take Clea from -10 to 0, into the sensor. With walk 0
        // she stays outside it.
        run.Axis("Horizontal", 1, walk).Frames(caught ? 250 : 200);

        Assert.Equal(caught, run.Show().Contains("You were caught."));
        Assert.InRange(butler.GetStat("pos").x, -20.5f, caught ? -3f : 20.5f);
        run.AssertNoException();
    }

    [Fact]
    public void DecibelCountsWalkingOnlyCloseByAndAnInteractableEmitterAtOnce()
    {
        GameRun run = new GameRun("Game").Frames(50);
        // Without the sensor, the butler cannot interrupt the walk that follows.
        Unit("butler").RemoveSensor();
        run.Frames(1);
        Assert.Null(Unit("butler").transform.Find("Sensor"));
        int heard = 0;
        Unit("warden").GetComponent<Decibel>().OnEventDecibelThreshold += () => heard++;
        run.Axis("Horizontal", 1, 250).Axis("Horizontal", -1, 250);
        // The warden is two areas away along its route.
        Assert.Equal(2, Unit("warden").GetComponent<Decibel>().GetRouteDistance());
        // Footsteps from that far never reach the threshold.
        Assert.Equal(0, heard);

        // A single interaction with the gramophone is enough to cross the threshold.
        Object.FindObjectOfType<InteractableEmitter>().PerformInteraction(Unit("clea"));
        run.Frames(1);
        Assert.Contains("[sound] gramophone", run.output);
        Assert.Equal(1, heard);
    }

    [Fact]
    public void SpawnInCleasOwnAreaIsHeardAtFullVolume()
    {
        GameRun run = new GameRun("Game").Frames(2);
        UnitData tripwire = Unit("tripwire").GetUnitData();
        // Redirects the spawn into the great hall through hall_stairs, so the shade appears in the
        // area Clea is in.
        tripwire.GetStat("spawnAreas").l = new List<string> { "great_hall" };
        tripwire.GetStat("spawnConnectors").l = new List<string> { "hall_stairs" };
        GoToGreatHall(run).Axis("Horizontal", 1, 46);

        // Only the volume is fixed here; the pan varies with where the spawn happens.
        Assert.Contains(run.output, line => line.StartsWith("[sound] shade_scream volume=1.00"));
    }
}
