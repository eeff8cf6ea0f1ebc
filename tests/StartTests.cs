/*
 * Runs the Disclaimer and Game scenes frame by frame through GameRun and checks how they start:
 * the disclaimer's typed text, its logo and a key press leading to the menu, and that every
 * Manager is loaded when the scene-ready event fires.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void DisclaimerTypesItsTextShowsTheLogoAndAnyKeyLoadsTheMenu()
    {
        GameRun run = new GameRun("Disclaimer").Frames(30);
        Assert.Contains("[sound] type", run.output);
        Assert.DoesNotContain("Player discretion is advised.", run.Show());

        // The full text and logo show after these frames, but the menu must not load until the
        // press below.
        run.Frames(400);
        Assert.Contains("Player discretion is advised.", run.Show());
        Assert.Contains("[sound] logo", run.output);
        Assert.Contains("Logo  sprite=logo", run.Show());
        Assert.DoesNotContain("[scene] Menu", run.output);

        run.Press("Fire1").Frames(200);
        Assert.Contains("[scene] Menu", run.output);
        Assert.Equal("Menu", Host.SceneName);
        run.AssertNoException();
    }

    [Fact]
    public void EveryManagerLoadsBeforeTheSceneIsSetUp()
    {
        bool allLoadedAtSetUp = false;
        GameRun run = new GameRun("Game");
        // Subscribed before Frames runs, so the check happens inside the ready event rather than
        // after the frames.
        IMSceneManager.Instance.OnEventSceneReady += () =>
            allLoadedAtSetUp = Object.FindObjectsOfType<Manager>().All(manager => manager.loaded);
        run.Frames(2);

        Assert.True(allLoadedAtSetUp);
        Assert.Equal("game", StatusGlobals.Instance.status);
        Assert.NotEmpty(AreaManager.Instance.dictAreas);
        run.AssertNoException();
    }
}
