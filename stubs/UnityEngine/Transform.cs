// Stand-in for Unity's Transform and RectTransform (plain, no engine): hierarchy, local/world position, rotation, scale, UI rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 lp = Vector3.zero;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        Vector3 ToParent(Vector3 p) => lr * Vector3.Scale(ls, p) + lp;
        Vector3 FromParent(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(ls.x != 0 ? v.x / ls.x : 0, ls.y != 0 ? v.y / ls.y : 0, ls.z != 0 ? v.z / ls.z : 0);
        }
        public Vector3 TransformPoint(Vector3 p) => _parent == null ? ToParent(p) : _parent.TransformPoint(ToParent(p));
        public Vector3 InverseTransformPoint(Vector3 p) => FromParent(_parent == null ? p : _parent.InverseTransformPoint(p));

        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: can't parent " + name + " under its own child"); return; }
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(go);
            _parent = p;
            if (p != null) p.children.Add(this); else if (!go.isTemplate && !go.destroyed) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (p == null) ls = wsc;
                else
                {
                    Vector3 ps = p.lossyScale;
                    ls = new Vector3(ps.x != 0 ? wsc.x / ps.x : ls.x, ps.y != 0 ? wsc.y / ps.y : ls.y, ps.z != 0 ? wsc.z / ps.z : ls.z);
                }
            }
            bool now = go.activeInHierarchy;
            if (!was && now) Engine.ActivateTree(go);
            else if (was && !now) Engine.DeactivateTree(go);
        }

        List<Transform> Siblings => _parent != null ? _parent.children : null;
        public void SetSiblingIndex(int index)
        {
            if (Siblings != null) { Siblings.Remove(this); Siblings.Insert(Math.Max(0, Math.Min(index, Siblings.Count)), this); }
            else if (Engine.roots.Remove(gameObject)) Engine.roots.Insert(Math.Max(0, Math.Min(index, Engine.roots.Count)), gameObject);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string seg in n.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == seg) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t == this ? null : t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 _sizeDelta = new Vector2(100, 100), _pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Only anchorMax is public here; anchorMin stays internal, whereas Unity exposes both.
        /// </summary>
        public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        /// <summary>
        /// Read and written straight through localPosition x and y, while Unity measures the
        /// anchored position from the anchor reference point, so the two agree only when that point
        /// sits at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set { lp.x = value.x; lp.y = value.y; } }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
            set { Vector2 d = value - offsetMin; _sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - _pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
            set { Vector2 d = value - offsetMax; _sizeDelta += d; anchoredPosition += Vector2.Scale(d, _pivot); }
        }
        Vector2 ParentSize()
        {
            if (_parent is RectTransform pr) return pr.rect.size;
            return Vector2.zero;
        }
        bool IsRootCanvas => !(_parent is RectTransform) && gameObject.GetComponent("Canvas") != null;
        public Rect rect
        {
            get
            {
                if (IsRootCanvas) return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
                Vector2 ps = ParentSize();
                float w = _sizeDelta.x + (_anchorMax.x - _anchorMin.x) * ps.x, h = _sizeDelta.y + (_anchorMax.y - _anchorMin.y) * ps.y;
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }
    }
}
