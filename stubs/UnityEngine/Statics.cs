// Stand-in for Unity's Color, Color32, Mathf, Random, Time, Screen, Application, Debug, Input, Cursor and attributes (plain, no engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static bool operator ==(Color x, Color y) => x.Equals(y);
        public static bool operator !=(Color x, Color y) => !x.Equals(y);
        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// Draws from [min, max), so max itself is never returned, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        /// <summary>
        /// Never reaches 1, while Unity's value can return 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime * timeScale : Engine.DeltaTime * timeScale;
        public static float fixedDeltaTime { get; set; } = Engine.DeltaTime;
        public static float time => (float)Engine.time;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width => Engine.screenWidth;
        public static int height => Engine.screenHeight;
    }

    public static class Application
    {
        public static string dataPath => Engine.dataPath;
        public static string persistentDataPath => Engine.savePath;
        /// <summary>
        /// Only prints a line, whereas Unity would close the player.
        /// </summary>
        public static void Quit() { Engine.Print("[quit]"); }
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }
        public static void LogException(Exception e) { Engine.PrintException(e); }
    }

    public static class Input
    {
        public static bool GetButton(string name) => Engine.input.cur.Contains(name);
        public static bool GetButtonUp(string name) => !Engine.input.cur.Contains(name) && Engine.input.prev.Contains(name);
        public static float GetAxis(string name) => Engine.input.axes.TryGetValue(name, out float v) ? v : (GetButton(name) ? 1f : 0f);
        public static bool anyKey => Engine.input.cur.Count > 0;
    }

    internal class InputState
    {
        public HashSet<string> held = new HashSet<string>(), cur = new HashSet<string>(), prev = new HashSet<string>();
        public Dictionary<string, float> axes = new Dictionary<string, float>();
        public void NextFrame() { prev = cur; cur = new HashSet<string>(held); }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible
        {
            get => Engine.cursorVisible;
            set { if (value != Engine.cursorVisible) Engine.Print(value ? "[cursor] shown" : "[cursor] hidden"); Engine.cursorVisible = value; }
        }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Engine.Print("[cursor] " + (texture != null ? texture.name : "default"));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The bounds are dropped here, unlike Unity, whose RangeAttribute keeps them in its min and
    /// max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type form exists, so m_Type1 and m_Type2 stay null; Unity also offers two-
        /// and three-type constructors.
        /// </summary>
        public RequireComponent(Type t) { m_Type0 = t; }
    }
}
