// Stand-in for Unity's UnityEngine.UI Graphic, MaskableGraphic, Image and Text (plain, no rendering): colour, sprite, text and raycast flag.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        /// <summary>
        /// Only stores the value; Unity's setter also marks the vertices dirty for a redraw when
        /// the colour changes.
        /// </summary>
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type = Type.Simple;
    }

    public class Text : MaskableGraphic
    {
        public Text() { m_Color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f); }
        public virtual string text { get => _text; set => _text = value ?? string.Empty; }
        string _text = string.Empty;
        public int fontSize = 14;
    }
}

