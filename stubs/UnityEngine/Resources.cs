// Stand-in for Unity's Resources and assets (plain, no engine): TextAsset (.json/.txt), Sprite/Texture2D (.png), AudioClip (.wav), prefabs (the stand-in's own JSON .prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text => Encoding.UTF8.GetString(_bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? _bytes.Skip(3).ToArray() : _bytes);
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        internal static List<string> roots;
        static readonly string[] textExt = { ".json", ".txt", ".bytes", ".xml", ".csv" }, imageExt = { ".png", ".jpg" };

        // Every folder named Resources under Application.dataPath, as Unity merges them.
        static List<string> Roots()
        {
            if (roots != null) return roots;
            roots = new List<string>();
            if (string.IsNullOrEmpty(Engine.dataPath) || !Directory.Exists(Engine.dataPath)) return roots;
            string main = Path.Combine(Engine.dataPath, "Resources");
            if (Directory.Exists(main)) roots.Add(main);
            foreach (string d in Directory.EnumerateDirectories(Engine.dataPath, "Resources", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
            {
                string rel = d.Substring(Engine.dataPath.Length).Replace('\\', '/');
                if (rel.Contains("/bin/") || rel.Contains("/obj/") || rel.StartsWith("/Resources/") || roots.Contains(d)) continue;
                roots.Add(d);
            }
            return roots;
        }
        static string FindFile(string path, string[] exts)
        {
            foreach (string r in Roots())
                foreach (string e in exts)
                {
                    string f = Path.Combine(r, path + e);
                    if (File.Exists(f)) return f;
                }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').TrimStart('/');
            if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            string key = path + "|" + type.Name;
            if (Engine.resources.TryGetValue(key, out Object cached) && !cached.destroyed) return cached;
            Object o = null;
            string f;
            if (o == null && type.IsAssignableFrom(typeof(GameObject)) && (f = FindFile(path, new[] { ".prefab" })) != null) o = LoadPrefab(f);
            if (o == null && type.IsAssignableFrom(typeof(TextAsset)) && (f = FindFile(path, textExt)) != null) o = new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) };
            if (o == null && type.IsAssignableFrom(typeof(Sprite)) && (f = FindFile(path, imageExt)) != null) o = MakeSprite(path, f);
            else if (o == null && typeof(Texture).IsAssignableFrom(type) && (f = FindFile(path, imageExt)) != null) o = MakeTexture(f);
            if (o == null && type.IsAssignableFrom(typeof(AudioClip)) && (f = FindFile(path, new[] { ".wav" })) != null) o = MakeClip(f);
            if (o != null) Engine.resources[key] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var result = new List<Object>();
            var seen = new HashSet<string>();
            foreach (string r in Roots())
            {
                string dir = path.Length == 0 ? r : Path.Combine(r, path);
                // A path that names no folder is taken as one asset name, and the files of that
                // name with any extension in that root are loaded as single objects; sub-assets
                // such as sliced sprites are not split out as Unity does.
                IEnumerable<string> files = Directory.Exists(dir)
                    ? Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal)
                    : Directory.Exists(Path.GetDirectoryName(dir) ?? "") ? Directory.EnumerateFiles(Path.GetDirectoryName(dir), Path.GetFileName(dir) + ".*") : Enumerable.Empty<string>();
                foreach (string file in files)
                {
                    string rel = Path.GetRelativePath(r, file).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (!seen.Add(rel)) continue;
                    Object o = Load(rel, type);
                    if (o != null) result.Add(o);
                }
            }
            return result.ToArray();
        }

        // ---------- assets ----------
        static Texture2D MakeTexture(string file)
        {
            int w = 0, h = 0;
            try
            {
                using var s = File.OpenRead(file);
                byte[] b = new byte[24];
                // Width and height come from the PNG IHDR chunk, big-endian at bytes 16 to 23. A
                // .jpg or a short file keeps 0 by 0, whereas Unity decodes any imported image.
                if (s.Read(b, 0, 24) == 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                { w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19]; h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]; }
            }
            catch (IOException) { }
            return new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
        }
        static Sprite MakeSprite(string path, string file)
        {
            Texture2D t = Load(path, typeof(Texture2D)) as Texture2D ?? MakeTexture(file);
            // Every sprite spans the whole texture with its pivot at the centre. For example, a
            // 128×64 image gives rect (0,0,128,64) and pivot (64,32). Unity takes rect, pivot and
            // pixels per unit from the import settings.
            return new Sprite { rect = new Rect(0, 0, t.width, t.height), pivot = new Vector2(t.width / 2f, t.height / 2f), name = t.name };
        }
        static AudioClip MakeClip(string file)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            try
            {
                byte[] b = File.ReadAllBytes(file);
                int byteRate = 0, pos = 12;
                // Walks the RIFF chunks from offset 12. The fmt chunk's byte rate sits 16 bytes
                // past the chunk start, and length is the data size over the byte rate, so 176400
                // bytes at 176400 B/s gives 1 s. Only .wav files are found here, unlike Unity,
                // which also imports .ogg and .mp3. A file that can't be read logs an error and
                // gives a clip of length 0.
                while (pos + 8 <= b.Length)
                {
                    string id = Encoding.ASCII.GetString(b, pos, 4);
                    int size = BitConverter.ToInt32(b, pos + 4);
                    if (id == "fmt ")
                    {
                        byteRate = BitConverter.ToInt32(b, pos + 16);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        clip.length = (float)size / byteRate;
                        break;
                    }
                    // RIFF chunks are padded to an even size, so a chunk with an odd size skips
                    // one extra byte.
                    pos += 8 + size + (size & 1);
                }
            }
            catch (Exception e) { Debug.LogError("Can't read " + file + ": " + e.Message); }
            return clip;
        }

        // ---------- prefabs ----------
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindComponentType(string name)
        {
            if (typeCache.TryGetValue(name, out Type t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            var asms = new List<Assembly> { typeof(Engine).Assembly };
            asms.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Engine).Assembly && !a.IsDynamic));
            foreach (Assembly a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            if (t != null) typeCache[name] = t;
            return t;
        }

        static GameObject LoadPrefab(string file)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }); }
            catch (JsonException e) { Debug.LogError("prefab " + file + ": " + e.Message); return null; }
            Engine.templateDepth++;
            try { return BuildObject(doc.RootElement, Path.GetFileNameWithoutExtension(file), file); }
            finally { Engine.templateDepth--; }
        }

        static void Error(string file, string msg) { Engine.Print("[error] prefab " + Path.GetFileName(file) + ": " + msg); }

        static GameObject BuildObject(JsonElement e, string defaultName, string file)
        {
            // Each key is applied on its own. A bad or unknown key logs an error, and the rest of
            // the object is still built.
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                try
                {
                    switch (p.Name)
                    {
                        case "name": break;
                        case "tag": go.tag = p.Value.GetString(); break;
                        case "layer": go.layer = p.Value.GetInt32(); break;
                        case "active": go._activeSelf = p.Value.GetBoolean(); break;
                        case "position": go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), file); break;
                        case "rotation": go.transform.localEulerAngles = (Vector3)Convert(p.Value, typeof(Vector3), file); break;
                        case "scale": go.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), file); break;
                        case "components":
                            foreach (JsonElement c in p.Value.EnumerateArray()) AddComponent(go, c, file);
                            break;
                        case "children":
                            foreach (JsonElement c in p.Value.EnumerateArray())
                            {
                                GameObject child = BuildObject(c, "GameObject", file);
                                child.transform._parent = go.transform;
                                go.transform.children.Add(child.transform);
                            }
                            break;
                        default: Error(file, "object " + name + " has unknown key '" + p.Name + "'"); break;
                    }
                }
                catch (Exception ex) when (!(ex is OutOfMemoryException)) { Error(file, "object " + name + ", key '" + p.Name + "': " + ex.Message); }
            }
            return go;
        }

        static void AddComponent(GameObject go, JsonElement e, string file)
        {
            string typeName = e.TryGetProperty("type", out JsonElement tn) ? tn.GetString() : null;
            Type t = typeName == null ? null : FindComponentType(typeName);
            if (t == null) { Error(file, "object " + go.name + ": unknown component type '" + typeName + "'"); return; }
            // A Transform or RectTransform entry sets up the object's existing transform instead
            // of adding a second one.
            Component comp = t == typeof(Transform) ? go.transform : t == typeof(RectTransform) ? go.EnsureRectTransform() : go.AddComponent(t);
            if (comp == null) return;
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type") continue;
                try { SetMember(comp, p.Name, p.Value, file); }
                catch (Exception ex) when (!(ex is OutOfMemoryException))
                {
                    while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                    Error(file, go.name + "/" + t.Name + "." + p.Name + ": " + ex.Message);
                }
            }
        }

        static void SetMember(object target, string key, JsonElement v, string file)
        {
            Type t = target.GetType();
            // Only public fields and non-indexed public properties are set, and a field of that
            // name is tried first. Unity's serializer also fills private [SerializeField] fields
            // and never calls property setters.
            FieldInfo f = t.GetField(key, BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo pr = f == null ? t.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == key && x.GetIndexParameters().Length == 0) : null;
            if (f == null && pr == null) { Error(file, t.Name + " has no public member '" + key + "'"); return; }
            Type mt = f != null ? f.FieldType : pr.PropertyType;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(mt) && (v.ValueKind == JsonValueKind.String || v.ValueKind == JsonValueKind.Array))
            {
                var ev = (Events.UnityEventBase)(f != null ? f.GetValue(target) : pr.GetValue(target));
                if (ev == null)
                {
                    ev = (Events.UnityEventBase)Activator.CreateInstance(mt, true);
                    if (f != null) f.SetValue(target, ev); else pr.SetValue(target, ev);
                }
                Object owner = (target as Component)?.gameObject;
                if (v.ValueKind == JsonValueKind.String) ev.AddPersistent(owner, v.GetString());
                else foreach (JsonElement m in v.EnumerateArray()) ev.AddPersistent(owner, m.GetString());
                return;
            }
            object value = Convert(v, mt, file);
            if (f != null) f.SetValue(target, value);
            else if (pr.CanWrite) pr.SetValue(target, value);
            else Error(file, t.Name + "." + key + " is read only");
        }

        static float[] Floats(JsonElement v) => v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
        static float At(float[] a, int i, float d) => i < a.Length ? a[i] : d;

        internal static object Convert(JsonElement v, Type t, string file)
        {
            // JSON null gives the type's default, for example 0 for a float and null for a
            // reference.
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            // An enum takes a name, matched ignoring case, or an integer.
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t);
            if (t == typeof(Vector2)) { var a = Floats(v); return new Vector2(At(a, 0, 0), At(a, 1, 0)); }
            if (t == typeof(Vector3)) { var a = Floats(v); return new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)); }
            // Four numbers are read as x, y, z, w. Fewer numbers are read as Euler angles in
            // degrees, with any missing angle set to 0.
            if (t == typeof(Quaternion)) { var a = Floats(v); return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)); }
            if (t == typeof(Rect)) { var a = Floats(v); return new Rect(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 0)); }
            // A colour is read either as "#RRGGBB" or "#RRGGBBAA" hex or as [r,g,b,a] floats, with
            // alpha 1 when left out. For example, "#FF8000" gives (1, 0.502, 0, 1).
            if (t == typeof(Color) || t == typeof(Color32))
            {
                Color c;
                if (v.ValueKind == JsonValueKind.String)
                {
                    string h = v.GetString().TrimStart('#');
                    int Hex(int i) => System.Convert.ToInt32(h.Substring(i, 2), 16);
                    c = new Color(Hex(0) / 255f, Hex(2) / 255f, Hex(4) / 255f, h.Length >= 8 ? Hex(6) / 255f : 1f);
                }
                else { var a = Floats(v); c = new Color(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 1)); }
                return t == typeof(Color) ? (object)c : (Color32)c;
            }
            // An asset reference is a Resources path loaded through Load, unlike Unity's
            // references by asset identity, so the asset must lie under a Resources folder.
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = v.GetString();
                Object o = Load(path, t);
                if (o == null) Error(file, "missing resource '" + path + "' (" + t.Name + ")");
                return o;
            }
            if (t.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType(), file)).ToArray();
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], file));
                return l;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, file);
                return o;
            }
            throw new FormatException("can't convert " + v.GetRawText() + " to " + t.Name);
        }
    }
}
