// Stand-in's host API (not Unity's; for example/ and tests/): data and save folders, scene list, frames, input, output lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Host
    {
        // Every line the player sees or hears: "[scene] Menu", "[log] ..", "[warning] ..", "[error] ..",
        // "[exception] Type: message (at Class.Method)", "[sound] clip", "[sound] clip (loop)", "[quit]", "[url] ..",
        // "[cursor] image", "[cursor] hidden", "[cursor] shown".
        public static Action<string> Output;
        // Raised by Reset, for other stand-in parts to clear their statics.
        public static event Action OnReset;
        static partial void ResetUI();

        // Clears all engine state: objects (marked destroyed, no messages), scenes, input, time, caches, stub statics.
        // Keeps the data and save paths and Output.
        public static void Reset()
        {
            Engine.Reset();
            SceneManagement.SceneManager.Reset();
            ResetUI();
            OnReset?.Invoke();
        }
        public static void SetDataPath(string srcFolder) { Engine.dataPath = System.IO.Path.GetFullPath(srcFolder).TrimEnd('/', '\\'); Resources.roots = null; Engine.resources.Clear(); }
        public static void SetSavePath(string folder) { Engine.savePath = System.IO.Path.GetFullPath(folder).TrimEnd('/', '\\'); }

        // Scenes in build order (call order); build() creates the scene's root objects.
        public static void AddScene(string name, Action build) { Engine.scenes.Add((name, build)); }
        // Loads a scene now (the start of a run).
        public static void LoadScene(string name)
        {
            int i = Engine.SceneIndex(name);
            if (i < 0) throw new ArgumentException("no scene " + name);
            Engine.LoadSceneNow(i);
        }
        public static string SceneName => Engine.activeScene >= 0 ? Engine.scenes[Engine.activeScene].name : null;

        // Runs frames: Start, FixedUpdate + 2D contacts, Update, coroutines, LateUpdate, end-of-frame, destroys, scene load.
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }

        // Input of the next frames: a held button (GetButtonUp is true the first frame after release), an axis value (kept until changed).
        public static void SetButton(string name, bool down) { if (down) Engine.input.held.Add(name); else Engine.input.held.Remove(name); }
        public static void SetAxis(string name, float value) { Engine.input.axes[name] = value; }
    }
}
