// Stand-in for Unity's player loop (plain, no engine): all engine state, messages, frames, coroutines, destroys, cloning, 2D contacts, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Each frame advances by this fixed step, scaled by Time.timeScale in Step, while Unity
        /// measures the real time between frames; with timeScale 1, 50 frames make exactly one
        /// second of game time.
        /// </summary>
        public const float DeltaTime = 0.02f;
        public static double time, fixedAccum;
        public static int frame;
        public static bool inFixed;
        /// <summary>
        /// Screen size and the data and save paths are fixed values in this stub; in Unity they
        /// come from the running display and the platform.
        /// </summary>
        public static int screenWidth = 1920, screenHeight = 1080;
        public static string dataPath = "", savePath = "";
        public static InputState input = new InputState();
        public static bool cursorVisible = true;

        public static GameObject constructing;
        public static int templateDepth;
        public static List<GameObject> roots = new List<GameObject>();
        public static List<Behaviour> behaviours = new List<Behaviour>();
        public static List<Coroutine> coroutines = new List<Coroutine>();
        public static List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int activeScene = -1, pendingScene = -1;
        public static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();

        public static void Reset()
        {
            foreach (GameObject g in AllScene(true).ToList()) MarkDestroyed(g);
            foreach (Object o in resources.Values) if (o is GameObject g) MarkDestroyed(g);
            time = fixedAccum = 0; frame = 0; inFixed = false;
            screenWidth = 1920; screenHeight = 1080;
            input = new InputState();
            cursorVisible = true;
            constructing = null; templateDepth = 0;
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            scenes.Clear(); activeScene = -1; pendingScene = -1; contacts.Clear(); resources.Clear();
            Resources.roots = null;
            // The random generator restarts from seed 0 on every reset, so runs repeat exactly;
            // Unity seeds it from varying state at startup, so sequences differ between runs.
            Random.InitState(0);
            Time.timeScale = 1; Time.fixedDeltaTime = DeltaTime;
            AudioListener.volume = 1;
        }

        // ---------- output ----------
        public static void Print(string line)
        {
            if (Host.Output != null) Host.Output(line); else Console.WriteLine(line);
        }
        public static void PrintException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Print("[exception] " + e.GetType().Name + ": " + e.Message + " (at " + Where(e) + ")");
        }
        static string Where(Exception e)
        {
            string first = null;
            foreach (StackFrame f in new StackTrace(e, false).GetFrames() ?? new StackFrame[0])
            {
                MethodBase m = f.GetMethod();
                if (m == null || m.DeclaringType == null) continue;
                string s = Describe(m);
                first ??= s;
                Assembly a = m.DeclaringType.Assembly;
                string ns = m.DeclaringType.Namespace ?? "";
                if (a == typeof(Engine).Assembly || ns.StartsWith("System") || ns.StartsWith("Microsoft")) continue;
                return s;
            }
            return first ?? "?";
        }
        static string Describe(MethodBase m)
        {
            Type t = m.DeclaringType;
            string method = m.Name;
            while (t.Name.StartsWith("<") && t.DeclaringType != null)
            {
                Match mm = Regex.Match(t.Name, "^<([^>]+)>");
                if (mm.Success && method == "MoveNext") method = mm.Groups[1].Value;
                t = t.DeclaringType;
            }
            Match lm = Regex.Match(method, "^<([^>]+)>");
            if (lm.Success) method = lm.Groups[1].Value;
            return t.Name + "." + method;
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        public static MethodInfo FindMethod(Type type, string name, bool preferArg = false)
        {
            if (methodCache.TryGetValue((type, name, preferArg), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => preferArg ? -x.GetParameters().Length : x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(type, name, preferArg)] = m;
            return m;
        }
        // Calls message `name` on b if it has one; returns whether it had one. Exceptions are printed.
        public static bool Call(Behaviour b, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name, hasArg && arg != null);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg };
                if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) args = new[] { Convert.ChangeType(arg, ps[0].ParameterType) };
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception e) { PrintException(e); }
            return true;
        }
        public static bool SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool evenInactive)
        {
            bool any = false;
            if (go.destroyed || (!evenInactive && !go.activeInHierarchy)) { return false; }
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed) any |= Call(b, name, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        // ---------- life cycle ----------
        public static bool NeedsRect(Type t) =>
            t.Namespace == "UnityEngine.UI" || t.Name == "Canvas" || t.Name == "TextMeshProUGUI" || t.Name == "SkeletonGraphic";

        public static void AwakeEnable(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.destroyed || !b._go.activeInHierarchy) return;
            if (b._enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
        }
        public static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) AwakeEnable(b);
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeInHierarchy) ActivateTree(t.gameObject);
        }
        public static void DeactivateTree(GameObject go)
        {
            Physics2D.ExitContacts(go);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            foreach (Transform t in go.transform.children.ToArray()) DeactivateTree(t.gameObject);
        }

        public static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(t.gameObject)) yield return g;
        }
        public static IEnumerable<GameObject> AllScene(bool includeInactive)
        {
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject g in Subtree(r))
                    if (includeInactive || g.activeInHierarchy) yield return g;
        }
        public static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) { foreach (GameObject g in AllScene(includeInactive)) yield return g; yield break; }
            foreach (GameObject g in AllScene(includeInactive))
                foreach (Component c in g.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
        }
        public static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (GameObject g in Subtree(go))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }
        public static GameObject FindGameObject(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] segs = path.Split('/').Where(s => s.Length > 0).ToArray();
            if (segs.Length == 0) return null;
            foreach (GameObject g in AllScene(false))
            {
                if (g.name != segs[segs.Length - 1]) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = segs.Length - 2; i >= 0 && ok; i--)
                {
                    t = t._parent;
                    ok = t != null && t.name == segs[i];
                }
                if (ok && (!rooted || t._parent == null)) return g;
            }
            return null;
        }

        // ---------- destroy ----------
        public static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                foreach (GameObject g in Subtree(go).ToList())
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                Transform p = go.transform._parent;
                if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is Behaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c._go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.Where(p => p.at <= time + 1e-6).ToList();
                if (due.Count == 0) break;
                pendingDestroy.RemoveAll(p => p.at <= time + 1e-6);
                foreach (var d in due) if (!d.obj.destroyed) DestroyNow(d.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---------- instantiate ----------
        public static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An original that is neither a GameObject nor a Component gets a shallow
                // MemberwiseClone here, so reference fields such as lists or arrays stay shared
                // with the original; Unity's Instantiate copies the serialized data into new
                // containers.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.id = original.id + 1000000; copy._name = original._name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(src, map);
            clone._name = src._name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component c) Cloner.CopyFields(c, kv.Value, map);
            foreach (GameObject g in Subtree(clone))
            {
                g.isTemplate = false;
                foreach (Component c in g.components) if (c is Behaviour b) behaviours.Add(b);
            }
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            else roots.Add(clone);
            if (pos.HasValue) clone.transform.position = pos.Value;
            if (rot.HasValue) clone.transform.rotation = rot.Value;
            if (clone.activeInHierarchy) ActivateTree(clone);
            return original is Component oc ? (Object)map[oc] : clone;
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src._name, true);
            go.tag = src.tag; go.layer = src.layer; go._activeSelf = src._activeSelf;
            map[src] = go;
            if (src.transform is RectTransform) go.EnsureRectTransform();
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                GameObject prev = constructing;
                constructing = go;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                finally { constructing = prev; }
                nc._go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform t in src.transform.children)
            {
                if (t.gameObject.destroyed) continue;
                GameObject cc = CloneTree(t.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        // ---------- coroutines ----------
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            StepCoroutine(c);
            return c;
        }
        static void StepCoroutine(Coroutine c)
        {
            c.wait = null; c.endOfFrame = false; c.lastFrame = frame;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { PrintException(e); c.done = true; break; }
                if (c.done) break;
                if (!moved) { c.stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is WaitForSeconds w) { c.wait = w; c.until = time + w.seconds; break; }
                if (cur is WaitForEndOfFrame) { c.endOfFrame = true; break; }
                if (cur is Coroutine co) { c.wait = co; break; }
                if (cur is IEnumerator ie) { c.stack.Push(ie); continue; }
                break;
            }
        }
        static bool Ready(Coroutine c)
        {
            if (c.done) return false;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
            if (c.lastFrame == frame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return time + 1e-6 >= c.until;
                case Coroutine co: return co.done;
            }
            return !c.endOfFrame;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) if (Ready(c)) StepCoroutine(c);
            coroutines.RemoveAll(c => c.done);
        }
        static void RunEndOfFrame()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.endOfFrame && !c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy) { c.endOfFrame = false; c.lastFrame = -1; StepCoroutine(c); }
        }

        // ---------- frame ----------
        static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
        }
        static void Broadcast(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, message);
        }
        public static void Step()
        {
            frame++;
            double dt = DeltaTime * Time.timeScale;
            time += dt; fixedAccum += dt;
            input.NextFrame();
            RunStarts();
            while (fixedAccum + 1e-9 >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                inFixed = true;
                try { Broadcast("FixedUpdate"); Physics2D.Step(); }
                finally { inFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            RunEndOfFrame();
            ProcessDestroys();
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadSceneNow(s); }
        }

        // ---------- scenes ----------
        public static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        public static void LoadSceneNow(int index)
        {
            contacts.Clear(); // the scene's objects go without contact callbacks
            foreach (GameObject g in roots.ToArray()) if (!g.destroyed) DestroyNow(g);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            activeScene = index;
            Print("[scene] " + scenes[index].name);
            try { scenes[index].build?.Invoke(); }
            catch (Exception e) { PrintException(e); }
            SceneManagement.SceneManager.RaiseLoaded();
        }
    }

    // Copies a component's serialized state onto its clone (Unity's Instantiate): game scripts' public and
    // [SerializeField] fields of serializable types; stand-in components' whole state. References into the
    // copied tree are remapped to the copies.
    internal static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Assembly stubs = typeof(Engine).Assembly;

        public static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    object v = Clone(f.GetValue(src), map, stub);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == stubs) return !typeof(Delegate).IsAssignableFrom(t);
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) && !t.GetElementType().IsArray;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object Clone(object v, Dictionary<object, object> map, bool stub)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Delegate) return Skip;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Events.UnityEventBase ev)
            {
                var copy = ev.CloneWith(x => map.TryGetValue(x, out object mx) ? (Object)mx : x);
                map[v] = copy;
                return copy;
            }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) { object e = Clone(a.GetValue(i), map, stub); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) { object ce = Clone(e, map, stub); nl.Add(ce == Skip ? null : ce); }
                return nl;
            }
            if (stub && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in d) { object ce = Clone(e.Value, map, stub); nd[e.Key] = ce == Skip ? null : ce; }
                return nd;
            }
            bool deep = (t.Assembly == stubs && t.Namespace != null) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
            if (!deep || t.IsAbstract) return Skip;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
