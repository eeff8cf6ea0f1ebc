// Stand-in for Unity's UnityEngine.UI ColorBlock, Selectable, Button, Slider and Scrollbar (plain): interactable state, click and value events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        bool _interactable = true;
        /// <summary>
        /// These colours are only kept here: no state transition tints targetGraphic with them,
        /// unlike Unity's Selectable.
        /// </summary>
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;

        // As Unity: turning interactable off drops the selection from this object.
        public bool interactable
        {
            get => _interactable;
            set
            {
                _interactable = value;
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }

        protected override void Awake() { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }

        // Interactable and not blocked by a CanvasGroup on the way up (as Selectable.IsInteractable).
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }

        /// <summary>
        /// Unlike Unity's, this does not check which pointer button was pressed or the navigation
        /// mode, and no colour transition follows the selection.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
        /// <summary>
        /// Unity's OnPointerClick acts on the left button only, and its OnSubmit also plays the
        /// pressed transition; here both just call Press.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float _min = 0f, _max = 1f, _value;

        public float minValue { get => _min; set { if (_min == value) return; _min = value; Set(_value); } }
        public float maxValue { get => _max; set { if (_max == value) return; _max = value; Set(_value); } }
        public virtual float value { get => _value; set => Set(value); }

        /// <summary>
        /// There is no wholeNumbers option, so values are never rounded the way Unity's Slider can
        /// round them.
        /// </summary>
        float Clamp(float v) => Mathf.Clamp(v, _min, _max);

        // As Unity: a value that changes after clamping invokes onValueChanged with the new value.
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = Clamp(input);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        float _value, _size = 0.2f;

        public float size { get => _size; set => _size = Mathf.Clamp01(value); }
        /// <summary>
        /// There is no numberOfSteps, so the value is never snapped to steps as it can be in
        /// Unity's Scrollbar.
        /// </summary>
        public float value
        {
            get => _value;
            set => Set(value);
        }

        void Set(float input, bool sendCallback = true)
        {
            float old = value;
            _value = Mathf.Clamp01(input);
            if (old == value) return;
            if (sendCallback) onValueChanged.Invoke(value);
        }
    }
}
