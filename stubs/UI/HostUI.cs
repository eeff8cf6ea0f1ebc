// Stand-in host API, UI part (not Unity's): Host.Click / Host.Slide act as the mouse on the scene's UI, Host.Show prints what the UI shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetUI() { EventSystem.ResetAll(); }

        static string PathOf(Transform t)
        {
            string p = t.name;
            for (Transform q = t.parent; q != null; q = q.parent) p = q.name + "/" + p;
            return p;
        }

        // An active object named nameOrPath, or whose path ends with it; when several, the last in drawing order (the top-most),
        // or with a suffix "#N" the Nth of them (from 1).
        public static GameObject FindActive(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath)) return null;
            string want = nameOrPath.Trim('/');
            int hash = want.LastIndexOf('#'), nth = 0;
            if (hash > 0 && int.TryParse(want.Substring(hash + 1), out nth)) want = want.Substring(0, hash);
            GameObject found = null;
            foreach (GameObject g in Engine.AllScene(false))
            {
                string p = PathOf(g.transform);
                if (g.name != want && p != want && !p.EndsWith("/" + want)) continue;
                found = g;
                if (--nth == 0) break;
            }
            return nth > 0 ? null : found;
        }

        // A CanvasGroup with blocksRaycasts off on the way up lets the pointer through.
        static bool TakesPointer(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }

        // Pointer press as the StandaloneInputModule does it: drop a selection that is not this object, then pointer down up the hierarchy.
        static PointerEventData PointerDown(GameObject go)
        {
            EventSystem es = EventSystem.current;
            PointerEventData data = new PointerEventData(es);
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            return data;
        }

        // Clicks an active object as a mouse would: pointer down (IPointerDownHandler, selection), pointer up, then
        // pointer click: a Button (on it or up its parents) invokes onClick when interactable. False if no such object.
        public static bool Click(string nameOrPath)
        {
            GameObject go = FindActive(nameOrPath);
            if (go == null) return false;
            if (!TakesPointer(go)) return true;
            PointerEventData data = PointerDown(go);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            GameObject press = data.pointerPress ?? clickHandler;
            data.pointerPress = press;
            ExecuteEvents.Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            if (press != null && press == clickHandler)
                ExecuteEvents.Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick((PointerEventData)d));
            return true;
        }

        // Drags a Slider (the named object's, or the first active one under it) to value. False if there is none or it is not interactable.
        public static bool Slide(string nameOrPath, float value)
        {
            GameObject go = FindActive(nameOrPath);
            if (go == null) return false;
            Slider s = go.GetComponent<Slider>() ?? go.GetComponentInChildren<Slider>();
            if (s == null || !s.isActiveAndEnabled || !s.IsInteractable() || !TakesPointer(s.gameObject)) return false;
            PointerEventData data = PointerDown(s.gameObject);
            try { s.value = value; }
            catch (Exception e) { Debug.LogException(e); }
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            return true;
        }

        static string F(float v) => Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);

        static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";

        // What one object shows, e.g.  "Start" sprite=button_bg alpha=0.5 [button, disabled] slider=0.8 anim=idle [selected]
        static string Describe(GameObject go)
        {
            List<string> parts = new List<string>();
            float alpha = 1f;
            foreach (CanvasGroup g in go.GetComponents<CanvasGroup>()) if (g.enabled) alpha *= g.alpha;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case TMP_Text tmp: parts.Add(Quote(tmp.GetShownText())); alpha *= tmp.color.a; break;
                    case Text t: parts.Add(Quote(t.text)); alpha *= t.color.a; break;
                    case Image img:
                        if (img.sprite != null) parts.Add("sprite=" + img.sprite.name);
                        alpha *= img.color.a;
                        break;
                    case Spine.Unity.SkeletonGraphic sg:
                        Spine.TrackEntry e = sg.AnimationState.GetCurrent(0);
                        if (e != null) parts.Add("anim=" + e.Animation.Name);
                        break;
                }
            }
            if (alpha < 1f) parts.Add("alpha=" + F(alpha));
            foreach (Selectable s in go.GetComponents<Selectable>())
            {
                if (!s.enabled) continue;
                string off = s.IsInteractable() ? "" : ", disabled";
                if (s is Button) parts.Add("[button" + off + "]");
                else if (s is Slider sl) parts.Add("slider=" + F(sl.value) + (off == "" ? "" : " [disabled]"));
                else if (s is Scrollbar sb) parts.Add("scrollbar=" + F(sb.value) + (off == "" ? "" : " [disabled]"));
            }
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == go && parts.Count > 0) parts.Add("[selected]");
            return string.Join(" ", parts);
        }

        static bool ShowTree(GameObject go, int depth, StringBuilder sb)
        {
            StringBuilder inner = new StringBuilder();
            bool any = false;
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) any |= ShowTree(child.gameObject, depth + 1, inner);
            string what = Describe(go);
            if (what.Length == 0 && !any && depth > 0) return false;
            sb.Append(new string(' ', 2 * depth)).Append(go.name);
            if (what.Length > 0) sb.Append("  ").Append(what);
            sb.Append('\n').Append(inner);
            return true;
        }

        // The active objects under each root Canvas, one a line, indented two spaces a level: name, then what the player sees
        // (text in quotes, sprite=, alpha= when below 1, [button] / [button, disabled], slider=, scrollbar=, anim=, [selected]).
        // Objects whose whole subtree shows nothing are left out.
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
                if (c.isRootCanvas) ShowTree(c.gameObject, 0, sb);
            return sb.ToString();
        }
    }
}
