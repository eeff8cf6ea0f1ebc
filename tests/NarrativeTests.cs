/*
 * These tests play narrative_intro in the Narrative scene frame by frame and check what the player
 * sees and hears. Until steps single frames until a condition holds or a frame cap is reached.
 * Next and ReadTo advance dialogue the way Fire1 does. The checks cover the speech bubbles, the
 * stage directions that move units and the camera, area changes behind a fade, skipping, and what
 * the narrative saves. Sounds are checked through the "[sound]" lines GameRun adds to output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The intro narrative (narrative_intro) played from the Narrative scene, as the player sees it.
public class NarrativeTests
{
    static void Until(GameRun run, Func<bool> done, int max = 3000)
    {
        // The condition is checked before each frame, so a condition already true costs no frame,
        // and max caps the frames stepped; with max 2, at most two frames run.
        for (int frame = 0; frame < max && !done(); frame++)
        {
            run.Frames(1);
        }
        Assert.True(done(), "timed out");
    }

    static SpeechBubble Bubble()
    {
        // This returns whichever SpeechBubble Unity finds first; the tests assume at most one is
        // up at a time.
        return UnityEngine.Object.FindObjectOfType<SpeechBubble>();
    }

    static Unit GetUnit(string id)
    {
        return UnitManager.Instance.GetUnit(id);
    }

    static bool Heard(GameRun run, string sound)
    {
        return run.output.Contains("[sound] " + sound);
    }

    // Fire1 finishes the typing, the next Fire1 moves on
    static GameRun Next(GameRun run)
    {
        // Ten frames let the line begin, the first Fire1 completes its typing and the second moves
        // on, with no frame stepped between the two presses.
        return run.Frames(10).Press("Fire1").Press("Fire1");
    }

    // reads the lines as they come, up to that one
    static void ReadTo(GameRun run, string last)
    {
        // The for loop's iterator calls Next after each body, so the line named by last is also
        // moved past before the loop ends; line starts null, so the first wait accepts any bubble.
        for (string line = null; line != last; Next(run))
        {
            // Waiting for a line that differs from the last one read skips frames where the old
            // bubble is still up.
            Until(run, () => Bubble() != null && Bubble().GetDialogue().line != line);
            line = Bubble().GetDialogue().line;
        }
    }

    [Fact]
    public void TheIntroPlaysThroughToTheGameWhichLoadsTheNextSector()
    {
        // Three hundred frames let the text crawl appear with its 0.5 overlay over the intro
        // sprite.
        GameRun run = new GameRun("Narrative").Frames(300);
        Assert.Contains("TextCrawl(Clone)  sprite=intro\n      Overlay  sprite=blank alpha=0.5\n      Text  \"The clock tower", run.Show());
        Assert.True(Heard(run, "intro_theme (loop)") && Heard(run, "intro_crawl"));

        List<string> lines = new List<string>();
        // The loop ends once the scene is no longer Narrative; the wait inside also ends then, so
        // the last line does not time out.
        while (Host.SceneName == "Narrative")
        {
            // the last line of an event stays up until the event ends
            Until(run, () => (Bubble() != null && !lines.Contains(Bubble().GetDialogue().line)) || Host.SceneName != "Narrative");
            if (Host.SceneName == "Narrative")
            {
                lines.Add(Bubble().GetDialogue().line);
                // once the line has typed out, its speaker stands within the camera's view (8.9 units either side)
                Until(run, () => !Bubble().gameObject.GetComponentsInChildren<TypeText>()[0].GetAnimating());
                // The speaker must stand within 8 units of the camera's x, inside the 8.9 visible
                // either side.
                Assert.InRange(GetUnit(Bubble().GetDialogue().id).transform.position.x - Camera.main.transform.position.x, -8f, 8f);
                Next(run);
            }
        }

        // Substring(15) drops the 15-character "dialogue_intro_" prefix, so the seven lines must
        // come in the order 01 through 07.
        Assert.Equal(new[] { "01", "02", "03", "04", "05", "06", "07" }, lines.ConvertAll(line => line.Substring(15)));
        Assert.Contains("[scene] Game", run.output);
        run.Frames(1);
        // One frame after the Game scene loads, the gallery area data is present and Clea is in
        // the dump.
        Assert.Contains("gallery", AreaManager.Instance.dictAreaData.Keys);
        Assert.Contains("unit clea at", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void HoldingCancelOrSkipInThePauseMenuSkipsToTheGame()
    {
        GameRun run = new GameRun("Narrative").Frames(50);
        Host.SetButton("Cancel", true);
        run.Frames(125);
        Assert.Contains("Skipper\n    Bar  sprite=blank", run.Show());
        // After 125 frames of holding Cancel, the inner bar's anchorMax.x reads 0.5 to two
        // decimals, half the skip.
        Assert.Equal(0.5f, GameObject.Find("Canvas/Skipper/Bar/Bar").GetComponent<RectTransform>().anchorMax.x, 2);
        Assert.Equal("Narrative", Host.SceneName);
        run.Frames(76);
        Host.SetButton("Cancel", false);
        run.Frames(1);
        // Holding for 201 frames in all still leaves the scene as Narrative; the switch to Game
        // comes one frame after the button is released.
        Assert.Equal("Game", Host.SceneName);
        Assert.Contains("gallery", AreaManager.Instance.dictAreaData.Keys);

        run = new GameRun("Narrative").Frames(50).Press("Cancel").Frames(30);
        string show = run.Show();
        Assert.Contains("ResumeButton  sprite=blank [button] [selected]", show);
        Assert.Contains("SkipButton  sprite=blank [button]\n        Text  \"Skip\"", show);
        // The narrative's pause menu offers Resume and Skip but neither Codex nor Exit.
        Assert.DoesNotContain("CodexButton", show);
        Assert.DoesNotContain("ExitButton", show);
        run.Click("SkipButton").Frames(30);
        Assert.Contains("Heading  \"Skip this scene?\"", run.Show());
        run.Click("YesButton").Frames(1);
        Assert.Equal("Game", Host.SceneName);
        Assert.Contains("gallery", AreaManager.Instance.dictAreaData.Keys);
        run.AssertNoException();
    }

    [Fact]
    public void StageDirectionsActOnUnitsAndAreaObjectsAndTheNextEventWaitsForSfxAndMoves()
    {
        GameRun run = new GameRun("Narrative");
        Until(run, () => GetUnit("Edmond") != null);
        run.Frames(1);
        // instant position, exp, pose; position, direction, state; an area object's sfx
        string show = run.Show();
        // On the first frame the directions apply instantly: the camera is placed, Clea stands at
        // -8 with the lantern pose and Edmond faces left at -13.
        Assert.Contains("camera at (-8.00, 3.00) size=5.00", show);
        Assert.Contains("unit Clea at (-8.00, 0.00) anim=idle face=brows_neutral/eyes_neutral/mouth_neutral pose=lantern facing right", show);
        Assert.Contains("unit Edmond at (-13.00, 0.00) anim=idle face=brows_neutral/eyes_neutral/mouth_neutral facing left", show);
        Assert.True(Heard(run, "door_creak"));
        run.Frames(70);
        // Seventy frames on, the camera has not moved, because the next event waits for the door
        // creak to finish.
        Assert.Contains("camera at (-8.00, 3.00)", run.Show());

        // the door's creak is over, the camera pans to the clock: Clea walks (move), Edmond behind her, turned to her (follow)
        Until(run, () => Heard(run, "thunder"));
        run.Frames(1);
        show = run.Show();
        Assert.Contains("camera at (0.00, 4.00) size=5.00", show);
        Assert.Contains("anim=walk", show);
        // Edmond follows Clea: he walks and faces right, having moved from -13 to -12.90.
        Assert.Contains("unit Edmond at (-12.90, 0.00) anim=walk face=brows_neutral/eyes_neutral/mouth_neutral facing right", show);
        Until(run, () => GetUnit("Clea").transform.position.x == 2);
        run.Frames(1);
        // Clea's walk stops at x 2, and her state returns to idle.
        Assert.Contains("unit Clea at (2.00, 0.00) anim=idle", run.Show());

        ReadTo(run, "dialogue_intro_04");
        Until(run, () => AreaManager.Instance.GetArea("great_hall") != null && GetUnit("Clea").transform.position.x > -14);
        // the next event waits for Clea's move: the camera follows her and zooms
        show = run.Show();
        Assert.Contains("anim=walk", show);
        // During this move the camera tracks Clea's x exactly.
        Assert.Equal(GetUnit("Clea").transform.position.x, Camera.main.transform.position.x);
        Assert.Contains("unit Edmond at (-17.90, 0.00) anim=walk face=brows_neutral/eyes_neutral/mouth_neutral facing right", show);
        Until(run, () => GetUnit("Clea").transform.position.x > -2.15f);
        // By x -2.1 the zoom has reached size 4.17 from 5, and no bubble shows while the event
        // runs.
        Assert.Contains("camera at (-2.10, 3.00) size=4.17", run.Show());
        Assert.Null(Bubble());

        // unfollow, direction, position (rests the state), an area object's move
        Until(run, () => GameObject.Find("Portrait").transform.localPosition.y == 6);
        show = run.Show();
        Assert.Contains("unit Clea at (0.00, 0.00) anim=idle", show);
        // Edmond stops following and is placed at -6, idle, with a new face and a point pose,
        // facing left.
        Assert.Contains("unit Edmond at (-6.00, 0.00) anim=idle face=brows_worried/eyes_wide/mouth_frown pose=point facing left", show);
        Until(run, () => Camera.main.transform.position.y == 4);
        Assert.Contains("camera at (0.00, 4.00) size=5.00", run.Show());
        run.AssertNoException();
    }

    [Fact]
    public void DialoguesTypeOverTheirUnitWithVoiceAndEmotionAndFire1FinishesThenMovesOn()
    {
        GameRun run = new GameRun("Narrative");
        Until(run, () => Bubble() != null);
        // Fourteen frames after the bubble appears, Clea's voice line has started and only "Did
        // yo" has typed, while her face uses the open-mouth frown.
        run.Frames(14);
        Assert.True(Heard(run, "clea_intro_01"));
        string show = run.Show();
        Assert.Contains("Name  \"Clea\"\n    Line  \"Did yo", show);
        Assert.DoesNotContain("thirteen.", show);
        Assert.Contains("face=brows_worried/eyes_wide/mouth_open_frown", show);
        // the bubble stands over Clea: 108 pixels a unit at this zoom, from the camera's x
        float x = (GetUnit("Clea").transform.position.x - Camera.main.transform.position.x) * 108f;
        Assert.Equal(x, Bubble().transform.localPosition.x, 1);

        run.Press("Fire1");
        show = run.Show();
        Assert.Contains("Line  \"Did you hear that? The clock struck thirteen.\"", show);
        // Finishing the line swaps the open-mouth face for the closed one.
        Assert.Contains("face=brows_worried/eyes_wide/mouth_frown", show);
        run.Press("Fire1").Frames(10);
        Assert.True(Heard(run, "edmond_intro_02"));
        Assert.Contains("Name  \"Edmond\"\n    Line  \"Cloc", run.Show());
        Assert.Contains("face=brows_neutral/eyes_happy/mouth_open_smile", run.Show());
        // Edmond's bubble sits over him, beyond 1000 pixels left of the camera's centre.
        Assert.True(Bubble().transform.localPosition.x < -1000);
        run.AssertNoException();
    }

    [Fact]
    public void TheAreaChangesBehindItsFadeAndTheNarrativeIsSavedAsSeenWithItsCodexEntries()
    {
        CodexGlobals.rootCategoryData = null; // the codex of the game before: a new game here
        GameRun run = new GameRun("Narrative");
        // The cap of two frames shows that narratives.json is written almost as soon as the scene
        // starts.
        Until(run, () => File.Exists(Path.Combine(run.saves, "narratives.json")), 2);
        Assert.Contains("{ \"name\": \"narrative_intro\", \"b\": true }", File.ReadAllText(Path.Combine(run.saves, "narratives.json")));
        Until(run, () => Bubble() != null);
        Assert.Contains("{ \"name\": \"Attic.unlocked\", \"b\": true }", File.ReadAllText(Path.Combine(run.saves, "codex_progress.json")));
        // The intro unlocks Attic before its first line; Chaos is still locked.
        Assert.False(CodexManager.Instance.GetEntryData("Chaos").unlocked);

        ReadTo(run, "dialogue_intro_04");
        Until(run, () => GameObject.Find("Canvas/AreaFader").GetComponent<CanvasGroup>().alpha > 0.5f);
        Assert.Contains("AreaFader  sprite=blank alpha=0.", run.Show());
        Assert.Contains("area entrance", run.Show());
        // The entrance is still loaded while the fader is above half, and the great hall replaces
        // it behind the fade.
        Until(run, () => AreaManager.Instance.GetArea("great_hall") != null);
        run.Frames(15);
        string show = run.Show();
        Assert.Contains("AreaFader  sprite=blank alpha=0\n", show);
        Assert.Contains("area great_hall", show);
        Assert.DoesNotContain("area entrance", show);
        // The area change also starts the chase theme looping.
        Assert.True(Heard(run, "chase_theme (loop)"));

        ReadTo(run, "dialogue_intro_05");
        Until(run, () => Bubble() != null && Bubble().GetDialogue().line == "dialogue_intro_06");
        // Chaos unlocks by the time dialogue_intro_06 shows.
        Assert.True(CodexManager.Instance.GetEntryData("Chaos").unlocked);
        Next(run);
        Next(run);
        run.Frames(60);
        Assert.Contains("Fader  sprite=blank alpha=0.", run.Show());
        // the music fades out before the fade ends
        run.Frames(90);
        Assert.Equal("Narrative", Host.SceneName);
        // After the last two lines and 150 frames the scene is still Narrative, and no looping
        // AudioSource is playing any more.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => source.isPlaying && source.loop);
        run.AssertNoException();
    }
}
