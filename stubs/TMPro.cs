// Stand-in for TextMeshPro (TMPro namespace, plain, no rendering): TMP_Text, TextMeshProUGUI, TextMeshPro and the per-character TMP_TextInfo with vertex colours.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum TMP_VertexDataUpdateFlags { None = 0, Vertices = 1, Uv0 = 2, Uv2 = 4, Uv4 = 8, Colors32 = 16, All = 255 }

    public struct TMP_CharacterInfo
    {
        public char character;
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { colors32 = new Color32[32] } };
        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text component) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex Tag = new Regex(@"</?[a-zA-Z#][^<>]*>");
        string m_text = string.Empty;
        string builtFor;            // the text textInfo describes (null: never built)
        Color builtColor;
        float m_fontSize = 36f;

        protected TMP_Text() { textInfo = new TMP_TextInfo(this); }

        public TMP_TextInfo textInfo { get; private set; }
        public virtual string text { get => m_text; set => m_text = value ?? string.Empty; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public bool enableWordWrapping = true;
        public bool richText = true;
        public int maxVisibleCharacters = 99999;
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }

        // Rough size of the laid-out text: half an em a character, 1.2 em a line, wrapped at the rect width.
        public Bounds bounds
        {
            get
            {
                EnsureBuilt();
                float charW = m_fontSize * 0.5f, lineH = m_fontSize * 1.2f;
                RectTransform rt = transform as RectTransform;
                float maxW = enableWordWrapping && rt != null && rt.rect.width > 0 ? rt.rect.width : float.MaxValue;
                int lines = 0; float width = 0;
                foreach (string line in Visible().Split('\n'))
                {
                    float w = line.Length * charW;
                    int n = w > maxW ? (int)Math.Ceiling(w / maxW) : 1;
                    lines += n;
                    width = Math.Max(width, Math.Min(w, maxW));
                }
                if (textInfo.characterCount == 0) return new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(Vector3.zero, new Vector3(width, lines * lineH, 0));
            }
        }

        string Visible() => richText ? Tag.Replace(m_text, string.Empty) : m_text;

        // Regenerates textInfo for the current text: one entry a character (tags removed), four vertex colours each, all in the text colour.
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            string s = Visible();
            TMP_TextInfo info = textInfo;
            int n = s.Length, cap = info.characterInfo.Length;
            while (cap < n + 1) cap *= 2;
            if (cap != info.characterInfo.Length) info.characterInfo = new TMP_CharacterInfo[cap];
            ref TMP_MeshInfo mesh = ref info.meshInfo[0];
            if (mesh.colors32 == null || mesh.colors32.Length < cap * 4) mesh.colors32 = new Color32[cap * 4];
            Color32 c = color;
            for (int i = 0; i < n; i++)
            {
                char ch = s[i];
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    character = ch, isVisible = !char.IsWhiteSpace(ch) && !char.IsControl(ch),
                    materialReferenceIndex = 0, vertexIndex = 4 * i
                };
            }
            for (int i = 0; i < n * 4; i++) mesh.colors32[i] = c;
            info.characterCount = n;
            builtFor = m_text;
            builtColor = color;
        }

        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }

        void EnsureBuilt() { if (builtFor != m_text || builtColor != color) ForceMeshUpdate(); }

        // As TMP's canvas rebuild: a changed text (or colour) is laid out again at the end of the frame.
        protected virtual void LateUpdate() { EnsureBuilt(); }

        // What the player sees: the characters whose vertices are not fully transparent (vertex alpha set by the scripts).
        public string GetShownText()
        {
            if (builtFor != m_text) return Visible();
            Color32[] cols = textInfo.meshInfo[0].colors32;
            char[] shown = new char[textInfo.characterCount];
            int k = 0;
            for (int i = 0; i < textInfo.characterCount && i < maxVisibleCharacters; i++)
            {
                TMP_CharacterInfo ci = textInfo.characterInfo[i];
                if (!ci.isVisible || cols[ci.vertexIndex].a > 0) shown[k++] = ci.character;
            }
            return new string(shown, 0, k).TrimEnd();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
