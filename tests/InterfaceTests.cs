/*
 * These tests drive the Game, Menu and Narrative scenes through GameRun, which steps frames and
 * feeds input. They assert on component state and on the scene dump that Show() returns. C reads
 * expected colours from ColorDataManager by name, so a change to the colour data does not break
 * the expectations. Find resolves an active object by path and takes one component from it.
 * Options rebuilds the game from its statics and walks from the title to the options screen. Every
 * test ends by calling AssertNoException on each run it made.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The interface pieces where the game uses them: alerts, colour widgets, highlight panels, overlay and popups,
// controls displays, scroll panels, the fitter, the cursors and the shaker.
public class InterfaceTests
{
    /// <summary>
    /// The colour comes from the entry's color field in ColorDataManager's dict, so a test compares
    /// against whatever the colour data holds for that name.
    /// </summary>
    static Color C(string name) => ColorDataManager.Instance.dict[name].color;

    /// <summary>
    /// Unity's GetComponent gives null when the object has no component of type T, so a wrong path
    /// or type surfaces at the first use of the result.
    /// </summary>
    static T Find<T>(string name) where T : Component => Host.FindActive(name).GetComponent<T>();

    static GameRun Options()
    {
        // Nulling these two statics makes the run start like a fresh game, as MenuTests.MainMenu
        // does, rather than reusing configs or a codex tree left by an earlier test in the
        // process.
        ConfigGlobals.dictConfigs = null;
        CodexGlobals.rootCategoryData = null;
        // Timing: 30 frames on the title, Fire1 as the any key, 40 frames for the main menu, then
        // the click and 60 frames for the options screen to finish opening.
        return new GameRun("Menu").Frames(30).Press("Fire1").Frames(40).Click("OptionsButton").Frames(60);
    }

    [Fact]
    public void LockedDoorAlertsQueueEachSlidesInStaysHidesAndTheNextFollows()
    {
        GameRun run = new GameRun("Game").Frames(20);
        // Only clea and edmond stay active for the walk below; ToList takes the units before any
        // of them is switched off.
        foreach (Unit unit in UnitManager.Instance.dictUnits.Values.ToList())
            if (unit.name != "clea" && unit.name != "edmond") unit.gameObject.SetActive(false);
        // Whatever the presses trigger, the alerts they raise land as children of Canvas/Alerts,
        // and the first two children are checked below.
        run.Axis("Horizontal", 1, 300).Press("Fire1").Frames(80).Axis("Horizontal", 1, 350).Press("Fire1").Press("Fire1");
        Transform alerts = GameObject.Find("Canvas/Alerts").transform;
        Alert first = alerts.GetChild(0).GetComponent<Alert>(), second = alerts.GetChild(1).GetComponent<Alert>();
        Assert.Equal("It is locked.", first.transform.Find("Text").GetComponent<TextMeshProUGUI>().text);
        // Right after it appears, the first alert is mid-entrance: its x lies strictly between 0
        // and 100 and it is partly transparent.
        Assert.InRange(first.transform.localPosition.x, 0.01f, 99.99f);
        Assert.InRange(first.GetAlpha(), 0.001f, 0.9f);

        run.Frames(30);
        // Thirty frames later the first alert rests at x 0 and is fully opaque, while the second
        // is still at alpha 0 because a queued alert waits for the one showing.
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { first.transform.localPosition.x, first.GetAlpha(), second.GetAlpha() });
        run.Frames(70);
        // After 70 more frames the first alert is moving out to negative x, and the second has
        // begun to fade in during that exit.
        Assert.True(first.transform.localPosition.x < 0 && second.GetAlpha() > 0);
        run.Frames(30);
        // Unity's overloaded == makes a destroyed Alert compare equal to null, which shows the
        // first alert removed itself once it was hidden.
        Assert.True(first == null && second.GetAlpha() == 1 && second.transform.localPosition.x == 0);
        // In Show's dump, each nesting level indents two spaces, and alpha is the alert image's
        // own alpha of 0.6, not its fade value.
        Assert.Contains("Alerts\n    Alert(Clone)  sprite=blank alpha=0.6\n      Text  \"It is locked.\"", run.Show());

        run.Frames(72); // an alert added while the last one hides shows at once
        // The second alert has started its exit, so the next press lands while it is hiding.
        Assert.True(second.transform.localPosition.x < 0);
        run.Press("Fire1").Frames(30);
        // Thirty frames after the press, the hiding alert is gone and the new one is already fully
        // shown as the only child, with no wait in the queue.
        Assert.True(second == null && alerts.childCount == 1 && alerts.GetChild(0).GetComponent<Alert>().GetAlpha() == 1);
        run.Frames(120);
        // With no further input, 120 frames are enough for the last alert to run its whole show,
        // stay and hide cycle and be destroyed.
        Assert.Equal(0, alerts.childCount);
        run.AssertNoException();
    }

    [Fact]
    public void ColourWidgetsTakeTheColoursDataAndAButtonLightsWhenSelected()
    {
        GameRun run = Options();
        Image apply = Find<Image>("ApplyButton"), restore = Find<Image>("RestoreDefaultsButton");
        Slider slider = Find<Slider>("MasterVolumeSlider/Slider");
        // At rest, the buttons and the slider fill use ROLLOUT, and the handle keeps plain white.
        Assert.Equal(C("ROLLOUT"), apply.color);
        Assert.Equal(C("ROLLOUT"), slider.transform.Find("Fill Area/Fill").GetComponent<Image>().color);
        Assert.Equal(Color.white, slider.transform.Find("Handle Slide Area/Handle").GetComponent<Image>().color);
        // The slider's ColorBlock gets ROLLOUT when normal and ROLLOVER both when highlighted and
        // when pressed.
        Assert.Equal(new[] { C("ROLLOUT"), C("ROLLOVER"), C("ROLLOVER") }, new[] { slider.colors.normalColor, slider.colors.highlightedColor, slider.colors.pressedColor });

        run.Click("ApplyButton");
        // Clicking selects a button: the clicked one lights with ROLLOVER while the other drops
        // back to ROLLOUT, so only one is lit.
        Assert.Equal(new[] { C("ROLLOVER"), C("ROLLOUT") }, new[] { apply.color, restore.color });
        run.Click("RestoreDefaultsButton");
        Assert.Equal(new[] { C("ROLLOUT"), C("ROLLOVER") }, new[] { apply.color, restore.color });

        // Back from options takes 40 frames to reach the main menu, and the codex needs 60 to open
        // before its scrollbar can be found.
        run.Click("BackButton").Frames(40).Click("CodexButton").Frames(60);
        Scrollbar scrollbar = Find<Scrollbar>("EntryPanel/TextPanel/Scrollbar");
        // The scrollbar's own Image is the track in DISABLED; its ColorBlock drives the handle,
        // with ROLLOUT normally and ROLLOVER when highlighted.
        Assert.Equal(new[] { C("DISABLED"), C("ROLLOUT"), C("ROLLOVER") }, new[] { scrollbar.GetComponent<Image>().color, scrollbar.colors.normalColor, scrollbar.colors.highlightedColor });
        run.AssertNoException();

        GameRun narrative = new GameRun("Narrative").Frames(5);
        Transform bar = GameObject.Find("Canvas/Skipper/Bar").transform;
        // Select keeps array order, so the colours pair as outer Bar with DISABLED, inner fill Bar
        // with ROLLOVER and BarHolder with ROLLOUT.
        Assert.Equal(new[] { C("DISABLED"), C("ROLLOVER"), C("ROLLOUT") }, new[] { bar, bar.Find("Bar"), bar.Find("BarHolder") }.Select(t => t.GetComponent<Image>().color));
        narrative.AssertNoException();
    }

    [Fact]
    public void HighlightPanelSweepsItsLinesInFadesInTypesItsTextAndHidesScalingUpAndFading()
    {
        GameRun run = new GameRun("Game").Frames(5);
        // Lose on the pause menu handler is what brings the highlight panel up here; the panel
        // then shows "You were caught.".
        Object.FindObjectOfType<PauseMenuHandler>().Lose();
        run.Frames(2);
        TextHighlightPanel panel = Object.FindObjectOfType<TextHighlightPanel>();
        Transform top = panel.transform.Find("LineTop"), bottom = panel.transform.Find("LineBottom");
        CanvasGroup bg = panel.transform.Find("Bg").GetComponent<CanvasGroup>();
        // Two frames in, the two lines start beyond 3000 units on opposite sides and the
        // background is almost transparent.
        Assert.True(top.localPosition.x < -3000 && bottom.localPosition.x > 3000 && bg.alpha < 0.1f);
        Assert.Equal(new[] { C("DISABLED"), C("ROLLOVER") }, new[] { bg.transform, top }.Select(t => t.GetComponent<Image>().color));

        run.Frames(110);
        // After 110 frames both lines meet at x 0, the background is opaque and the text has fully
        // typed out.
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { top.localPosition.x, bottom.localPosition.x, bg.alpha });
        Assert.Contains("Text  \"You were caught.\"", run.Show());

        panel.SetText("Run.");
        // SetText retypes rather than replacing at once: one frame later the new text is not yet
        // in the dump, and 100 frames later it is complete.
        Assert.DoesNotContain("Run.", run.Frames(1).Show());
        Assert.Contains("Text  \"Run.\"", run.Frames(100).Show());

        panel.Hide();
        run.Frames(15);
        // Fifteen frames into Hide, the panel is scaled to between 1.1 and 1.99 and is partly
        // faded; 20 frames after that it has destroyed itself.
        Assert.InRange(panel.transform.localScale.x, 1.1f, 1.99f);
        Assert.InRange(panel.GetAlpha(), 0.01f, 0.99f);
        run.Frames(20);
        Assert.True(panel == null);
        run.AssertNoException();
    }

    [Fact]
    public void HighlightPanelTypesATextWithRichTextTags()
    {
        GameRun run = new GameRun("Game").Frames(5);
        Object.FindObjectOfType<PauseMenuHandler>().Lose();
        run.Frames(120);
        Object.FindObjectOfType<TextHighlightPanel>().SetText("<b>Run.</b>");
        // The dump shows only "Run." with no b tags, after 100 frames of typing the tagged text.
        Assert.Contains("Text  \"Run.\"", run.Frames(100).Show());
        run.AssertNoException();
    }

    [Fact]
    public void OverlayDarkensWhileAPopupShowsAndClearsWhenAllAreHidden()
    {
        // Moving a slider and pressing Back without applying raises the apply-changes popup,
        // inside a panel whose image has alpha 0.75.
        GameRun run = Options().Slide("MasterVolumeSlider", 0.3f).Click("BackButton").Frames(2);
        Assert.Contains("ApplyChangesPanel  sprite=blank alpha=0.75\n      ApplyChangesPopup", run.Show());

        Popup popup = Object.FindObjectOfType<Popup>();
        Image overlay = popup.transform.parent.GetComponent<Image>();
        popup.Hide();
        // The overlay is the popup's parent Image. Hide clears its alpha to 0 within the same call
        // and Show restores 0.75, with no frames stepped between them.
        Assert.Equal(0f, overlay.color.a);
        popup.Show();
        Assert.Equal(0.75f, overlay.color.a);
        run.AssertNoException();
    }

    [Fact]
    public void ControlsDisplayListsEachDevicesControlsAndControllerButtonsDisableTheChosenDevice()
    {
        // Cancel in the Game scene opens the pause submenu, which holds the controls display,
        // after 40 frames.
        GameRun run = new GameRun("Game").Frames(20).Press("Cancel").Frames(40);
        string show = run.Show();
        // Each control row is a ControlText clone with Image, Key, ":" and Value children, for
        // example W / Up mapped to Up.
        Assert.Contains("KeyboardControls\n          ControlText(Clone)\n            Image  sprite=blank alpha=0\n            Key  \"W / Up\"\n            :  \":\"\n            Value  \"Up\"", show);
        Assert.Contains("Key  \"Esc\"\n            :  \":\"\n            Value  \"Pause / Cancel\"", show);
        Assert.Contains("ControllerControls\n          ControlText(Clone)\n            Image  sprite=blank alpha=0\n            Key  \"Left stick up\"", show);
        // Each device list holds exactly 12 rows.
        Assert.Equal(new[] { 12, 12 }, new[] { "KeyboardControls", "ControllerControls" }.Select(n => GameObject.Find("Canvas/CleaPauseSubMenu(Clone)/ControlsDisplay/Texts/" + n).transform.childCount));
        run.AssertNoException();

        run = Options();
        ControllerButtonsPanel panel = Object.FindObjectOfType<ControllerButtonsPanel>();
        panel.AddControllerButton("KeyboardButton", "keyboard");
        panel.AddControllerButton("ControllerButton", "controller");
        // Each button is tagged with the device it stands for; "none" marks the heading.
        panel.AddControllerButton("Heading", "none");
        panel.SetControllerType("controller");
        Assert.Contains("KeyboardButton  sprite=blank alpha=0.25 [button]", run.Show());
        // After choosing "controller", its button is disabled, and the keyboard button stays
        // clickable at alpha 0.25.
        Assert.Contains("ControllerButton  sprite=blank [button, disabled]", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void ScrollPanelFitterCursorsAndShaker()
    {
        GameRun run = Options().Click("BackButton").Frames(40).Click("CodexButton").Frames(60);
        GameObject viewport = Host.FindActive("EntryPanel/TextPanel/Viewport");
        // Reset on the codex text panel leaves its viewport active.
        Host.FindActive("EntryPanel/TextPanel").GetComponent<ScrollPanel>().Reset();
        Assert.True(viewport.activeInHierarchy);
        Assert.Contains("[cursor] cursor", run.output);

        run = new GameRun("Menu").Frames(2);
        AspectRatioFitter fitter = Find<AspectRatioFitter>("TitleSubMenu(Clone)/Background");
        Assert.Equal(AspectRatioFitter.AspectMode.EnvelopeParent, fitter.aspectMode);
        // The title background envelopes its parent at a ratio of 32 / 18, about 1.778.
        Assert.Equal(32f / 18f, fitter.aspectRatio);

        run = new GameRun("Game").Frames(2);
        // At the start of a Game run, the most recent cursor report is hidden.
        Assert.Equal("[cursor] hidden", run.output.Last(l => l.StartsWith("[cursor]")));
        run.Axis("Mouse X", 0.5f, 1).Frames(290);
        // One frame of mouse movement shows the cursor, and after 290 idle frames the last report
        // is still shown.
        Assert.Equal("[cursor] shown", run.output.Last(l => l.StartsWith("[cursor]")));
        run.Frames(15);
        // Within the next 15 frames it hides, so the idle timeout falls between 290 and 305
        // frames.
        Assert.Equal("[cursor] hidden", run.output.Last(l => l.StartsWith("[cursor]")));

        Unit clea = UnitManager.Instance.GetUnit("clea");
        Vector3 at = clea.transform.localPosition;
        clea.Shake();
        clea.Shake();
        // A second Shake while one is running adds no second Shaker component.
        Assert.Single(clea.GetComponents<Shaker>());
        run.Frames(3);
        Assert.NotEqual(at, clea.transform.localPosition);
        // Three frames in, Clea is offset from her start by more than 0.001 and at most 0.75
        // units.
        Assert.InRange((clea.transform.localPosition - at).magnitude, 0.001f, 0.75f);
        run.Frames(10);
        // Ten frames later she is back at exactly her start position, and the Shaker has removed
        // itself.
        Assert.Equal(at, clea.transform.localPosition);
        Assert.Null(clea.GetComponent<Shaker>());
        run.AssertNoException();
    }
}
