/*
 * Wraps the static Host in a chainable driver. The constructor routes Host's output into a per-run
 * list, seeds Unity's random generator and loads a scene. Each input method then steps frames and
 * returns the same run. Because Host and the registered scenes are shared state, parallel tests
 * are switched off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes as the player would: fresh engine and save folder for each run.
public class GameRun
{
    public readonly List<string> output = new List<string>();
    public readonly string saves;

    public GameRun(string scene, string saveFolder = null)
    {
        // With no folder given, a GUID in format N makes each run's temp save folder new.
        saves = saveFolder ?? Path.Combine(Path.GetTempPath(), "clea-tests-" + Guid.NewGuid().ToString("N"));
        Scenes.Register(Scenes.FindDataPath(), saves);
        Host.Output = output.Add;
        // Seed 1 makes random motion, such as the moth's, repeat identically.
        UnityEngine.Random.InitState(1);
        Host.LoadScene(scene);
    }

    public GameRun Frames(int frames)
    {
        Host.Step(frames);
        return this;
    }

    public GameRun Press(string button, int frames = 1)
    {
        Host.SetButton(button, true);
        Host.Step(frames);
        Host.SetButton(button, false);
        // The extra frame lets the game see the button released before the next input.
        Host.Step(1);
        return this;
    }

    public GameRun Axis(string name, float value, int frames)
    {
        Host.SetAxis(name, value);
        Host.Step(frames);
        Host.SetAxis(name, 0);
        return this;
    }

    public GameRun Click(string name)
    {
        Assert.True(Host.Click(name), "nothing to click: " + name);
        Host.Step(1);
        return this;
    }

    public GameRun Slide(string name, float value)
    {
        Assert.True(Host.Slide(name, value), "no slider: " + name);
        Host.Step(1);
        return this;
    }

    public string Show()
    {
        return Host.Show() + Scenes.ShowWorld();
    }

    public void AssertNoException()
    {
        Assert.DoesNotContain(output, line => line.StartsWith("[exception]") || line.StartsWith("[error]"));
    }
}
