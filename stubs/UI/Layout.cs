// Stand-in for Unity's UnityEngine.UI LayoutElement, GridLayoutGroup and AspectRatioFitter (plain settings, no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public float minWidth = -1, minHeight = -1;
    }

    /// <summary>
    /// Setting cellSize arranges no children here, unlike Unity.
    /// </summary>
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode = AspectMode.None;
        public float aspectRatio = 1f;
    }
}
