/*
 * These tests run the Menu scene from the title through the main menu, options, codex, credits and
 * quit. They check the dump from Show, the sound and scene lines GameRun writes to output, and the
 * files left in the saves folder. MainMenu resets the static config and codex holders before each
 * run, and passing an earlier run's saves folder makes a second run load what the first saved. The
 * later tests check that codex read flags roll up through the category tree and that config and
 * codex flags persist between runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Menu scene: title, main menu, options, codex, credits, quit; then the rules they rest on.
public class MenuTests
{
    // A fresh start of the game (the configs and the codex are held in statics, as in Unity), at the main menu.
    static GameRun MainMenu(string saves = null)
    {
        ConfigGlobals.dictConfigs = null;
        CodexGlobals.rootCategoryData = null;
        // When saves is null, the run uses whatever folder GameRun picks, and the helper returns
        // after 30 title frames, Fire1 and 40 frames for the menu.
        return new GameRun("Menu", saves).Frames(30).Press("Fire1").Frames(40);
    }

    static float SliderValue(string name)
    {
        // Each options row holds its Slider in a child named "Slider".
        return Host.FindActive(name + "/Slider").GetComponent<Slider>().value;
    }

    static string Codex(GameRun run, string button)
    {
        // The codex gets 40 frames after each click to switch views before the dump is taken.
        return run.Click(button).Frames(40).Show();
    }

    [Fact]
    public void TitleAnyKeyOpensTheMainMenuCancelGoesBackAndQuitQuits()
    {
        GameRun run = new GameRun("Menu").Frames(30);
        Assert.Contains("Overlay(Clone)  sprite=blank alpha=0.75", run.Show());
        Assert.Contains("Instruction  \"Press any key\"", run.Show());

        run.Press("Sneak").Frames(4);
        // Any key starts the title fade, and four frames in the panel's alpha is a fraction below
        // 1.
        Assert.Matches("Panel  alpha=0\\.\\d+\\n", run.Show());
        run.Frames(40);
        string menu = run.Show();
        Assert.DoesNotContain("Press any key", menu);
        // CodexButton is listed first and starts selected.
        Assert.Contains("CodexButton  sprite=blank [button] [selected]\n        Text  \"Codex\"", menu);
        foreach (string text in new[] { "Options", "Credits", "Quit" }) Assert.Contains("\"" + text + "\"", menu);

        run.Press("Cancel").Frames(40);
        Assert.Contains("Press any key", run.Show());
        // By this point the run has played ui_open exactly three times.
        Assert.Equal(3, run.output.Count(line => line == "[sound] ui_open"));
        Assert.Contains("[sound] button_cancel", run.output);

        run.Press("Fire1").Frames(40).Click("QuitButton");
        Assert.Contains("[sound] button_click", run.output);
        // Quit writes "[quit]" as the last output line, after the click sound.
        Assert.Equal("[quit]", run.output.Last());
        run.AssertNoException();
    }

    [Fact]
    public void OptionsShowAndChangeTheConfigsSwitchControlsAndApplyForTheNextRun()
    {
        GameRun run = MainMenu().Click("OptionsButton").Frames(60);
        // The defaults are master 1, music 0.8, sfx 1, voice 1 and text speed 0.9.
        Assert.Equal(new[] { 1f, 0.8f, 1f, 1f, 0.9f }, new[] { "MasterVolumeSlider", "MusicVolumeSlider", "SfxVolumeSlider", "VoiceVolumeSlider", "TextScrollSpeedSlider" }.Select(SliderValue));
        Assert.Contains("SampleText(Clone)  \"The clock struck", run.Show());
        Assert.Contains("Move\n        Text  \"Move\"\n        ControlKey  sprite=blank alpha=0.2\n          Text  \"A / D\"", run.Show());

        run.Slide("MasterVolumeSlider", 0.5f).Slide("TextScrollSpeedSlider", 0.2f);
        // Master volume reaches AudioListener at once, before any Apply.
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.DoesNotContain("The clock", run.Show());
        // Changing text speed restarts the sample text, and at speed 0.2 it takes up to 200 frames
        // to type back up to "The clock".
        Assert.Contains("The clock", run.Frames(200).Show());

        run.Click("ControllerButton").Frames(2);
        Assert.Contains("Interact\n        Text  \"Interact\"\n        ControlKey  sprite=blank alpha=0.2\n          Text  \"A\"", run.Show());
        // Choosing the controller relabels Interact to "A" and disables ControllerButton.
        Assert.Contains("ControllerButton  sprite=blank [button, disabled]", run.Show());

        run.Click("ApplyButton").Click("BackButton").Frames(40);
        Assert.Contains("QuitButton", run.Show());

        GameRun next = MainMenu(run.saves).Click("OptionsButton").Frames(60);
        Assert.Equal(0.5f, SliderValue("MasterVolumeSlider"));
        Assert.Equal(0.2f, SliderValue("TextScrollSpeedSlider"));
        // The next run, given the same saves folder, reloads the applied values and sets
        // AudioListener.volume from them.
        Assert.Equal(0.5f, AudioListener.volume);
        run.AssertNoException();
        next.AssertNoException();
    }

    [Fact]
    public void CodexShowsCategoriesEntriesLockedBlankUnreadMarkedAndMarksReadAndAllRead()
    {
        GameRun run = MainMenu().Click("CodexButton").Frames(60);
        string root = run.Show();
        // An unread category carries an Alert child, and a locked entry shows empty text with a
        // Lock child.
        Assert.Contains("Text  \"People\"\n              Alert  sprite=blank", root);
        Assert.Contains("Text  \"\"\n              Lock  sprite=blank", root);
        Assert.Contains("Text  \"Mark all as read\"", root);

        string people = Codex(run, "CodexButton(Clone)#1");
        Assert.Contains("Text  \"Clea\"\n              Alert", people);
        string clea = Codex(run, "CodexButton(Clone)#1");
        Assert.Contains("Text  \"Clea\"\n            CodexButton(Clone)", clea);
        Assert.Contains("Image  sprite=codex_clea", clea);
        Assert.Contains("NameText  \"Clea\"\n            Text  \"Clea, a curious girl", clea);
        // Opening an entry writes its read flag to codex_progress.json straight away.
        Assert.Contains("\"Clea.read\", \"b\": true", File.ReadAllText(Path.Combine(run.saves, "codex_progress.json")));

        Assert.Contains("\"Mark all as read\"", Codex(run, "CodexGenericButton(Clone)"));
        Assert.Contains("\"Mark every codex entry as read?\"", Codex(run, "CodexGenericButton(Clone)"));
        string allRead = Codex(run, "YesButton");
        Assert.DoesNotContain("Alert", allRead);
        // After Yes, no Alert is left anywhere in the view and "Mark all as read" is disabled.
        Assert.Contains("CodexGenericButton(Clone)  sprite=blank [button, disabled]", allRead);

        run.Click("BackButton").Frames(40);
        Assert.Contains("QuitButton", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void CreditsShowItsLinkOpensTheUrlAndBackReturns()
    {
        GameRun run = MainMenu().Click("CreditsButton").Frames(60);
        // The escaped \n is matched as written in the dump, so the credits text contains literal
        // line breaks.
        Assert.Contains("Text  \"Clea\\n\\nA horror adventure", run.Show());
        run.Click("LinkButton");
        // LinkButton reports the address it opens as a "[url]" output line.
        Assert.Contains("[url] http://www.dalverex.com", run.output);
        run.Click("BackButton").Frames(40);
        Assert.Contains("QuitButton", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void ApplyChangesPopupYesAppliesNoRevertsAndRestoreDefaultsResetsAll()
    {
        GameRun run = MainMenu().Click("OptionsButton").Frames(60);
        run.Slide("SfxVolumeSlider", 0.4f).Click("BackButton");
        Assert.Contains("Text  \"Apply the changes?\"", run.Show());
        // While the popup is up, BackButton is disabled.
        Assert.Contains("BackButton  sprite=blank [button, disabled]", run.Show());
        run.Click("YesButton").Frames(40).Click("OptionsButton").Frames(60);
        Assert.Equal(0.4f, SliderValue("SfxVolumeSlider"));

        run.Slide("VoiceVolumeSlider", 0.1f).Slide("MasterVolumeSlider", 0.3f).Click("BackButton").Click("NoButton").Frames(40);
        Assert.Equal(1f, ConfigGlobals.Instance.GetConfig("voiceVolume").f);
        // No reverts both the voice and master changes, so the config and AudioListener are back
        // at 1.
        Assert.Equal(1f, AudioListener.volume);
        Assert.Contains("QuitButton", run.Show());

        run.Click("OptionsButton").Frames(60).Slide("MusicVolumeSlider", 0.2f).Slide("MasterVolumeSlider", 0.3f).Click("RestoreDefaultsButton");
        Assert.Equal(new[] { 1f, 0.8f, 1f }, new[] { "MasterVolumeSlider", "MusicVolumeSlider", "SfxVolumeSlider" }.Select(SliderValue));
        // Restore Defaults resets every slider and rewrites configs.json at once, without Apply.
        Assert.Contains("\"sfxVolume\", \"f\": 1 ", File.ReadAllText(Path.Combine(run.saves, "configs.json")));
        run.Click("BackButton").Frames(40);
        Assert.Contains("QuitButton", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void CodexReadMarksClimbTheCategoryTreeLockedEntriesStayOutAndFlagsAreSaved()
    {
        GameRun run = MainMenu().Click("CodexButton").Frames(60);
        CodexManager codex = CodexManager.Instance;
        // Places holds Manor and the category Clock tower (Clock, locked Attic): Places is marked while one of them is unread.
        Codex(run, "CodexButton(Clone)#2");
        // Inside Places, the first child is the Clock tower category, whose list shows the locked
        // Attic.
        Assert.Contains("Text  \"\"\n              Lock", Codex(run, "CodexButton(Clone)#1"));
        Codex(run, "CodexButton(Clone)#1");
        string places = Codex(run, "CodexGenericButton(Clone)");
        Assert.Contains("Text  \"Clock tower\"\n            CodexButton(Clone)", places);
        Assert.Contains("Text  \"Manor\"\n              Alert", places);
        // Places keeps its Alert while Manor is unread, even though Clock has been read.
        Assert.Contains("Text  \"Places\"\n              Alert", Codex(run, "CodexGenericButton(Clone)"));
        Codex(run, "CodexButton(Clone)#2");
        Codex(run, "CodexButton(Clone)#2");
        // Once Manor is read, Places loses its Alert.
        Assert.Contains("Text  \"Places\"\n            CodexButton(Clone)", Codex(run, "CodexGenericButton(Clone)"));
        // A locked entry cannot be opened and does not count for all read; all read leaves it unread and locked.
        Assert.False(codex.GetAllEntriesRead());
        codex.MarkAllAsRead();
        Assert.True(codex.GetAllEntriesRead());
        Assert.False(codex.GetEntryData("Attic").read);
        // Unlocking it makes it count; the flags come back in the next run.
        Assert.True(codex.UnlockEntry("Attic"));
        // UnlockEntry returns true only for the call that changes the flag; a repeat returns
        // false.
        Assert.False(codex.UnlockEntry("Attic"));
        Assert.False(codex.GetAllEntriesRead());
        MainMenu(run.saves);
        Assert.True(CodexManager.Instance.GetEntryData("Attic").unlocked);
        Assert.True(CodexManager.Instance.GetEntryData("Manor").read);
        // Moth was never unlocked, so it loads locked.
        Assert.False(CodexManager.Instance.GetEntryData("Moth").unlocked);
        run.AssertNoException();
    }

    [Fact]
    public void CodexCategoryWithNoEntryListShowsAndOpens()
    {
        GameRun run = MainMenu();
        Assert.NotNull(CodexManager.Instance); // loads the codex
        // The added category has a child list but no entry list, which is the case under test; it
        // goes under the first root category, People.
        CodexGlobals.rootCategoryData.categoryDataList[0].categoryDataList.Add(new CategoryData { name = "family", categoryDataList = new List<CategoryData>() });
        Assert.Contains("Text  \"People\"\n              Alert", Codex(run, "CodexButton"));
        Assert.Contains("Text  \"Mark all as read\"", run.Show());
        // Opening People lists the locked entry with a Lock, and the dump also shows Clea.
        Assert.Contains("Text  \"\"\n              Lock", Codex(run, "CodexButton(Clone)#1"));
        Assert.Contains("Text  \"Clea\"", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void CodexButtonTurnedOffAndOnAgainAnswersAClickOnce()
    {
        GameRun run = MainMenu().Click("CodexButton").Frames(60);
        CategoryButton people = Host.FindActive("CodexButton(Clone)#1").GetComponent<CategoryButton>();
        int clicks = 0;
        people.OnEventClick += value => clicks++;
        people.gameObject.SetActive(false);
        people.gameObject.SetActive(true);
        run.Click("CodexButton(Clone)#1");
        // Switching the object off and on does not register the click twice: one click raises
        // OnEventClick once.
        Assert.Equal(1, clicks);
        run.AssertNoException();
    }

    [Fact]
    public void ControlsShowTheKeysOfTheChosenDeviceAndIconsForStickAndPadButtons()
    {
        GameRun run = MainMenu().Click("OptionsButton").Frames(60).Click("ControllerButton").Frames(2);
        string controller = run.Show();
        // On a controller, Move shows an Arrow icon with empty text and Pause shows a StartSelect
        // icon.
        Assert.Contains("Move\n        Text  \"Move\"\n        ControlKey  sprite=blank alpha=0.2\n          Text  \"\"\n          Arrow", controller);
        Assert.Contains("Pause\n        Text  \"Pause\"\n        ControlKey  sprite=blank alpha=0.2\n          Text  \"\"\n          StartSelect", controller);
        // The arrow is mirrored by a localScale.x of -1.
        Assert.Equal(-1f, Host.FindActive("Move/ControlKey/Arrow").transform.localScale.x);

        string keyboard = run.Click("KeyboardButton").Frames(2).Show();
        // Switching back to the keyboard removes the icons, shows Esc for Pause and disables
        // KeyboardButton.
        Assert.DoesNotContain("Arrow", keyboard);
        Assert.Contains("Pause\n        Text  \"Pause\"\n        ControlKey  sprite=blank alpha=0.2\n          Text  \"Esc\"", keyboard);
        Assert.Contains("KeyboardButton  sprite=blank [button, disabled]", keyboard);
        run.AssertNoException();
    }
}
