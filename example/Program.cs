// The host's part that Unity plays: builds a scene, then runs its frames with the input typed on stdin.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The first argument names the scene; with none, "Disclaimer" is loaded.
        string scene = args.Length > 0 ? args[0] : "Disclaimer";
        Host.Output = Console.WriteLine;
        // Registration comes before the name check below, which reads Scenes.names.
        Scenes.Register(Scenes.FindDataPath(), System.IO.Path.GetFullPath("saves"));
        if (!Scenes.names.Contains(scene))
        {
            Console.Error.WriteLine("Unknown scene " + scene + ": " + string.Join(", ", Scenes.names));
            // Exit code 2 marks an unknown scene; 0 is returned once stdin ends.
            return 2;
        }
        Host.LoadScene(scene);
        string line;
        // Each stdin line is one command, and the loop ends when ReadLine returns null at end of
        // input.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                Console.Error.WriteLine("Unknown command: " + line);
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns false only for an unknown command word; blank lines and lines starting with # count
    /// as handled and are not echoed. Missing or malformed arguments throw from the indexing or
    /// parsing.
    /// </summary>
    public static bool Run(string line)
    {
        string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return true;
        }
        // Echoes the command so the output shows what produced each part.
        Console.WriteLine("> " + line.Trim());
        switch (parts[0])
        {
            case "frames":
                Host.Step(int.Parse(parts[1]));
                return true;
            case "press":
                Hold(parts[1], 1);
                return true;
            case "hold":
                Hold(parts[1], int.Parse(parts[2]));
                return true;
            case "axis": // axis NAME VALUE N [BUTTON held meanwhile]; NAME may be "Mouse X" / "Mouse Y"
                // "Mouse X" holds a space, so it is rejoined as Mouse_X before splitting and the
                // underscore is turned back below; e.g. "axis Mouse X 0.5 3" gives the name "Mouse
                // X", value 0.5 and 3 frames.
                if (parts[1] == "Mouse") parts = line.Trim().Replace("Mouse ", "Mouse_").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                parts[1] = parts[1].Replace('_', ' ');
                // InvariantCulture makes "0.5" parse the same under any locale.
                Host.SetAxis(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture));
                if (parts.Length > 4) Host.SetButton(parts[4], true);
                Host.Step(int.Parse(parts[3]));
                if (parts.Length > 4) Host.SetButton(parts[4], false);
                // The axis is reset to 0, so its value lasts only those frames.
                Host.SetAxis(parts[1], 0);
                return true;
            case "click":
                if (!Host.Click(parts[1]))
                {
                    Console.WriteLine("nothing to click: " + parts[1]);
                }
                // A frame is stepped even when nothing was clicked.
                Host.Step(1);
                return true;
            case "slide":
                if (!Host.Slide(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture)))
                {
                    Console.WriteLine("no slider: " + parts[1]);
                }
                Host.Step(1);
                return true;
            case "show":
                Console.Write(Host.Show());
                Console.Write(Scenes.ShowWorld());
                return true;
        }
        return false;
    }

    /// <summary>
    /// The button is down for the given frames, then released with one more frame so the release is
    /// seen; "press" therefore steps 2 frames in all.
    /// </summary>
    private static void Hold(string button, int frames)
    {
        Host.SetButton(button, true);
        Host.Step(frames);
        Host.SetButton(button, false);
        Host.Step(1);
    }
}
