// Stand-in for Unity's built-in components (plain, no engine): 2D physics (box contacts only), audio, renderers, light, camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)Vector2.Scale(offset, transform.lossyScale), Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public BoxCollider2D()
        {
            SpriteRenderer sr = gameObject?.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) { size = sr.sprite.bounds.size; offset = sr.sprite.bounds.center; }
        }
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + (Vector3)Vector2.Scale(offset, s), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        static bool Live(BoxCollider2D c) => !c.destroyed && c._enabled && c.gameObject.activeInHierarchy;

        // One fixed step of contacts: Enter the first step two boxes overlap, Stay while they do, Exit after.
        internal static void Step()
        {
            var cols = Engine.AllScene(false).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(Live).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var boxes = cols.Select(c => c.bounds).ToList();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Body types are not checked here, so two Kinematic bodies, or a Kinematic and
                    // a Static one, touch like any other pair; in Unity such pairs raise collision
                    // callbacks only with useFullKinematicContacts, triggers aside.
                    if ((ra == null && rb == null) || (ra != null && !ra.simulated) || (rb != null && !rb.simulated)) continue;
                    Bounds x = boxes[i], y = boxes[j];
                    if (Math.Abs(x.center.x - y.center.x) < x.extents.x + y.extents.x && Math.Abs(x.center.y - y.center.y) < x.extents.y + y.extents.y)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var p in now.ToList()) Notify(p, Engine.contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in Engine.contacts.ToList()) if (!now.Contains(p)) Notify(p, "Exit");
            Engine.contacts = now;
        }

        // As Physics2D.callbacksOnDisable: a collider going away (disabled, destroyed) ends its contacts at once.
        internal static void ExitContacts(GameObject go)
        {
            foreach (var p in Engine.contacts.Where(p => p.Item1.gameObject == go || p.Item2.gameObject == go).ToList())
            {
                Engine.contacts.Remove(p);
                Notify(p, "Exit");
            }
        }

        static void Notify((BoxCollider2D a, BoxCollider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Send(p.a, p.b, phase, trigger);
            Send(p.b, p.a, phase, trigger);
        }
        static void Send(BoxCollider2D self, BoxCollider2D other, string phase, bool trigger)
        {
            if (self.destroyed || self.gameObject.destroyed || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? (object)other : new Collision2D { collider = other };
            string msg = trigger ? "OnTrigger" + phase + "2D" : "OnCollision" + phase + "2D";
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is Behaviour b && !b.destroyed) Engine.Call(b, msg, arg, true);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float panStereo { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double start, end, oneShotEnd, pausedAt;

        double Len(AudioClip c) => c.length / Math.Max(0.01, Math.Abs(pitch));
        public bool isPlaying => !paused && ((playing && (loop || Engine.time + 1e-6 < end)) || Engine.time + 1e-6 < oneShotEnd);

        public void Play()
        {
            if (clip == null) return;
            playing = true; paused = false;
            start = Engine.time; end = start + Len(clip);
            Engine.Print("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            // A null clip is skipped silently here; Unity logs an error when PlayOneShot gets a
            // null AudioClip.
            if (c == null) return;
            oneShotEnd = Math.Max(oneShotEnd, Engine.time + Len(c));
            // a sound placed in the world (panned) is reported with its volume and pan
            Engine.Print("[sound] " + c.name + (panStereo != 0 ? " volume=" + (volume * volumeScale).ToString("0.00") + " pan=" + panStereo.ToString("0.00") : ""));
        }
        public void Stop() { playing = false; paused = false; oneShotEnd = 0; }
        public void Pause() { if (!paused && isPlaying) { paused = true; pausedAt = Engine.time; } }
        public void UnPause()
        {
            if (!paused) return;
            double d = Engine.time - pausedAt;
            start += d; end += d; if (oneShotEnd > pausedAt) oneShotEnd += d;
            paused = false;
        }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteDrawMode drawMode { get; set; }
        Vector2 _size;
        public Vector2 size { get => drawMode == SpriteDrawMode.Simple && sprite != null ? (Vector2)sprite.bounds.size : _size; set => _size = value; }
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale, z = sprite.bounds.size;
                return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, s), new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), 0));
            }
        }
    }

    public enum LightType { Spot, Directional, Point, Area }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10;
        public float intensity { get; set; } = 1;
        public LightType type { get; set; } = LightType.Point;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var cams = Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c._enabled).ToList();
                // Falls back to an enabled camera named Main Camera when none is tagged; Unity's
                // Camera.main looks only at the MainCamera tag and gives null otherwise.
                return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault(c => c.name == "Main Camera");
            }
        }
        public float orthographicSize { get; set; } = 5;
    }
}
