/*
 * Plays the Game scene through GameRun and checks the Show dump and the output log. It covers
 * walking, doors, indicators, the pause and options menus, the lantern, the clock and the route
 * out to the End scene. Many tests start from Calm, which leaves only Clea and Edmond active so no
 * enemy catches her mid-walk. Expected positions follow from a walking speed of 0.1 units a frame:
 * 100 frames of Horizontal 1 take Clea from -10 to 0.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Game scene: exploring, doors, interactables, pause, Clea's lantern and the clock.
public class GameTests
{
    static Unit U(string id) => UnitManager.Instance.GetUnit(id);

    // The Game scene with only Clea and Edmond still about (no chase gets in the way of a walk).
    static GameRun Calm()
    {
        GameRun run = new GameRun("Game").Frames(20);
        // Iterates a ToList copy of the units and matches them by GameObject name. The extra frame
        // afterwards lets the deactivation take effect.
        foreach (Unit unit in UnitManager.Instance.dictUnits.Values.ToList())
            if (unit.name != "clea" && unit.name != "edmond") unit.gameObject.SetActive(false);
        return run.Frames(1);
    }

    [Fact]
    public void ExploringShowsCleasAreaSheWalksTurnsStopsAtItsBoundsAndEdmondTrails()
    {
        GameRun run = new GameRun("Game").Frames(20);
        string show = run.Show();
        Assert.Contains("area entrance\n  unit clea at (-10.00, 0.00) anim=idle", show);
        Assert.Contains("unit edmond at (-15.00, 0.00)", show);
        Assert.Contains("area great_hall (off screen)", show);
        Assert.Contains("[sound] clock_tower_theme (loop)", run.output);
        Assert.Contains("[sound] clock_tower_ambience (loop)", run.output);

        // Clea goes from -10 to 0 and Edmond from -15 to -5, keeping 5 units behind her.
        show = run.Axis("Horizontal", 1, 100).Show();
        Assert.Contains("unit clea at (0.00, 0.00) anim=walk", show);
        Assert.Contains("unit edmond at (-5.00, 0.00) anim=walk", show);

        // 300 frames left would reach -40, but Clea stops at the -19.75 bound. The frame after
        // release lets her turn idle. Edmond, now trailing on her right, stops at -14.75.
        show = run.Axis("Horizontal", -1, 300).Frames(1).Show();
        Assert.Matches(@"unit clea at \(-19\.75, 0\.00\) anim=idle.* facing left", show);
        Assert.Matches(@"unit edmond at \(-14\.75, 0\.00\) anim=idle.* facing left", show);
        run.AssertNoException();
    }

    [Fact]
    public void DoorFadesCleaAndEdmondToTheMatchingDoorOfTheNextArea()
    {
        GameRun run = Calm().Axis("Horizontal", 1, 300);
        Assert.Contains("indicator indicators_door over entrance_hall_door", run.Show());

        run.Press("Fire1");
        Assert.Contains("[sound] door", run.output);
        Assert.NotNull(GameObject.Find("Canvas/Fader(Clone)"));
        // Right after the press the fade is still running, so Clea has not moved yet.
        Assert.Contains("area entrance\n  unit clea at (19.75", run.Show());

        string show = run.Frames(40).Show();
        Assert.Contains("area great_hall\n", show);
        // After 40 frames, Clea and Edmond both stand at -21 in the great hall.
        Assert.Contains("unit clea at (-21.00, 0.00)", show);
        Assert.Contains("unit edmond at (-21.00, 0.00)", show);
        Assert.DoesNotContain("area entrance\n", show);
        Assert.Null(GameObject.Find("Canvas/Fader(Clone)"));
        // The indicator over the door she left has sunk and gone; the one over the door she came through stays.
        run.Frames(30);
        // After 30 frames a single indicator remains, and its grandparent is the great hall.
        Assert.Equal("great_hall", Assert.Single(UnityEngine.Object.FindObjectsOfType<Indicator>()).transform.parent.parent.name);
        run.AssertNoException();
    }

    [Fact]
    public void IndicatorsRiseNearTheSaverAndTheEmitterWhichSaveAndMakeCleaLoud()
    {
        GameRun run = Calm();
        bool loudest = false;
        // The second argument marks an emission at full loudness; the flag stays true once any
        // emission sets it.
        U("clea").GetComponent<Emitter>().OnEventEmit += (decibel, max) => loudest |= max;

        run.Axis("Horizontal", -1, 60).Frames(30);
        // The extra 30 frames let the indicator rise to its full height of 3 at scale 1.
        Assert.Contains("indicator indicators_saver over Saver at height 3.00 scale 1.00", run.Show());
        run.Press("Fire1");
        Assert.Contains("[log] SAVE", run.output);

        run.Axis("Horizontal", 1, 160).Frames(30);
        string show = run.Show();
        Assert.Contains("indicator indicators_emitter over Gramophone at height 3.00 scale 1.00", show);
        Assert.DoesNotContain("indicators_saver", show);
        run.Press("Fire1");
        Assert.Contains("[sound] gramophone", run.output);
        Assert.True(loudest);

        run.Axis("Horizontal", 1, 50).Frames(10);
        // Walking away lowers the indicator below 3 before it disappears.
        Assert.Matches("indicator indicators_emitter over Gramophone at height [0-2]", run.Show());
        Assert.DoesNotContain("indicators_emitter", run.Frames(30).Show());
        run.AssertNoException();
    }

    [Fact]
    public void IndicatorWithNoSpriteOfItsNameGoesWhenRemoved()
    {
        GameRun run = Calm();
        GameObject go = new GameObject("Indicator");
        go.AddComponent<SpriteRenderer>();
        Indicator indicator = go.AddComponent<Indicator>();
        // "none" names no sprite; the test checks that Remove still destroys it.
        indicator.SetUp("none", U("clea").GetComponent<BoxCollider2D>(), 0);
        indicator.Remove();
        run.Frames(30);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect.
        Assert.True(indicator == null);
        run.AssertNoException();
    }

    [Fact]
    public void CancelPausesTheGameResumeGoesOnAndExitLoadsTheMenu()
    {
        GameRun run = new GameRun("Game").Frames(20).Press("Cancel").Frames(20);
        string show = run.Show();
        foreach (string text in new[] { "Paused", "Resume", "Options", "Codex", "Exit" })
            Assert.Contains("\"" + text + "\"", show);
        Assert.DoesNotContain("Skip", show);
        Assert.Contains("ResumeButton  sprite=blank [button] [selected]", show);

        // While paused, 50 frames of input leave Clea at -10.
        Assert.Contains("unit clea at (-10.00, 0.00) anim=idle", run.Axis("Horizontal", 1, 50).Show());
        Assert.Contains("unit edmond at (-15.00, 0.00)", run.Show());

        run.Click("ResumeButton").Frames(20);
        Assert.DoesNotContain("CleaPauseSubMenu", run.Show());
        // After resuming, 50 frames move Clea by the normal 5 units.
        Assert.Contains("unit clea at (-5.00, 0.00) anim=walk", run.Axis("Horizontal", 1, 50).Show());

        run.Press("Cancel").Frames(20).Click("ExitButton").Frames(20).Click("YesButton").Frames(5);
        Assert.Equal("Menu", Host.SceneName);
        run.AssertNoException();
    }

    [Fact]
    public void NoOnApplyChangesFromThePauseMenuRevertsAndGoesBackToThePauseMenu()
    {
        GameRun run = new GameRun("Game").Frames(20).Press("Cancel").Frames(20).Click("OptionsButton").Frames(60);
        // BackButton after a change asks whether to apply it; NoButton discards the 0.3.
        run.Slide("MusicVolumeSlider", 0.3f).Click("BackButton").Click("NoButton").Frames(40);
        // Music volume keeps its 0.8.
        Assert.Equal(0.8f, ConfigGlobals.Instance.GetConfig("musicVolume").f);
        string show = run.Show();
        Assert.Contains("CleaPauseSubMenu(Clone)", show);
        Assert.Contains("ResumeButton  sprite=blank [button] [selected]", show);
        Assert.DoesNotContain("MainSubMenu", show);
        run.AssertNoException();
    }

    [Fact]
    public void CleasLanternSitsByHerAndTheClocksShowTheTime()
    {
        // The time is taken both before and after loading, so a minute rolling over in between
        // does not fail the check.
        string before = DateTime.Now.ToString("h:mm");
        GameRun run = new GameRun("Game").Frames(5);
        string show = run.Show();
        string after = DateTime.Now.ToString("h:mm");
        Assert.Contains("unit clea at (-10.00, 0.00)", show);
        // The lantern sits 1.67 to Clea's right while she faces right.
        Assert.Contains("lantern=(1.00, 0.80, 0.50) at (-8.33, 1.38)", show);
        Assert.True(show.Contains("clock ClockFace at " + before) || show.Contains("clock ClockFace at " + after), show);

        run.Axis("Horizontal", -1, 10);
        // After 10 frames left Clea is at -11 and the offset has flipped: -11 - 1.67 = -12.67.
        Assert.Contains("lantern=(1.00, 0.80, 0.50) at (-12.67, 1.38)", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void SneakHalvesAndRunRaisesCleasSpeed()
    {
        GameRun run = Calm();
        Host.SetButton("Sneak", true);
        // Sneaking covers 5 units in 100 frames, 0.05 a frame, half the walking speed.
        Assert.Contains("unit clea at (-5.00, 0.00) anim=sneak", run.Axis("Horizontal", 1, 100).Show());
        Host.SetButton("Sneak", false);
        Host.SetButton("Run", true);
        // Running takes Clea from -5 to 12.5 in 100 frames, 0.175 a frame.
        Assert.Contains("unit clea at (12.50, 0.00) anim=run", run.Axis("Horizontal", 1, 100).Show());
        Host.SetButton("Run", false);
        run.AssertNoException();
    }

    // Clea picks up the brass key, goes to the great hall and tries the study door
    [Fact]
    public void ALockedDoorRefusesUntilItsItemIsUsedOnItAndOthersPassAtOnce()
    {
        // Picks up the brass key, accepts it and goes on toward the door.
        GameRun run = Calm().Axis("Horizontal", 1, 240).Press("Fire1").Frames(20).Click("YesButton").Frames(15);
        // Goes through the entrance door, walks 350 frames to the study door and presses Fire1,
        // which is refused.
        run.Axis("Horizontal", 1, 50).Press("Fire1").Frames(40).Axis("Horizontal", 1, 350).Press("Fire1").Frames(40);
        Assert.Contains("[sound] locked", run.output);
        Assert.Contains("It is locked.", run.Show());
        Assert.Contains("area great_hall\n", run.Show());

        run.Press("Inventory").Frames(10).Click("ItemSlot(Clone)/Item#1").Click("UseButton").Frames(15);
        Assert.Contains("[sound] unlocked", run.output);
        run.Press("Fire1").Frames(40);
        Assert.Contains("area study\n  unit clea at (-13.00, 0.00)", run.Show());
        // The study's own door is unlocked too, because both sides share one door.
        Assert.Equal("", AreaManager.Instance.GetArea("study").GetConnector("study_door").GetComponent<Door>().GetItem()); // one door, both sides

        // Another unit than the player goes through at once, without a fade.
        Area study = AreaManager.Instance.GetArea("study");
        // An interaction by a unit other than the player moves it straight into the other area.
        study.GetConnector("study_door").GetComponent<Connector>().PerformInteraction(U("edmond"));
        Assert.Contains(study.GetUnits(), unit => unit.name == "clea");
        Assert.DoesNotContain(study.GetUnits(), unit => unit.name == "edmond");
        Assert.Contains(AreaManager.Instance.GetArea("great_hall").GetUnits(), unit => unit.name == "edmond");
        Assert.Null(GameObject.Find("Canvas/Fader(Clone)"));
        run.AssertNoException();
    }

    // The whole way out, enemies about: the hall, up the stairs, the skeleton key in the gallery, the clock room, the exit
    [Fact]
    public void TheDoorToAnotherSectorFadesToWhiteAndLoadsTheEnd()
    {
        // Goes through the entrance door into the hall, then 420 frames to the stairs.
        GameRun run = new GameRun("Game").Frames(50).Axis("Horizontal", 1, 290).Press("Fire1").Frames(60);
        // Goes up the stairs, walks 310 frames to the skeleton key and takes it.
        run.Axis("Horizontal", 1, 420).Press("Fire1").Frames(45).Axis("Horizontal", 1, 310).Press("Fire1").Frames(20).Click("YesButton").Frames(15);
        // Uses the key on the door 150 frames further on.
        run.Axis("Horizontal", 1, 150).Press("Inventory").Frames(10).Click("ItemSlot(Clone)/Item#1").Click("UseButton").Frames(15);
        // After being used, the skeleton key is still the one item held.
        Assert.Equal(new[] { "skeleton_key" }, UnitItemsManager.Instance.GetUnitItems(U("clea").GetUnitData()).Select(i => i.GetString("id")));
        run.Press("Fire1").Frames(45).Axis("Horizontal", 1, 300);
        Assert.Contains("area clock_room\n", run.Show());
        run.Press("Fire1").Frames(10);
        Color fader = GameObject.Find("Canvas/Fader(Clone)").GetComponent<Image>().color;
        // Ten frames after the press the fader is white and partly opaque, and the Game scene is
        // still loaded.
        Assert.True(fader.r == 1 && fader.g == 1 && fader.b == 1 && fader.a > 0);
        Assert.Equal("Game", Host.SceneName);
        run.Frames(200);
        Assert.Equal("End", Host.SceneName);
        run.AssertNoException();
    }
}
