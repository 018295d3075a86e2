// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the components and
// events the scripts use. GridLayoutGroup lays its children out in columns of constraintCount rows
// and sizes its RectTransform past its parent's width, as a content size fitter does; ScrollRect
// scrolls its content across that width, rebuilding the grid's layout first as Unity does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke() => listeners.ToList().ForEach(l => l());

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T0>)MemberwiseClone();
            copy.listeners = new List<UnityAction<T0>>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>A changed value is passed to the listeners, as in Unity.</summary>
        public float value
        {
            get => current;
            // Unlike Unity's Slider, which clamps a new value to minValue through maxValue (0 to 1
            // by default) and rounds it when wholeNumbers is set, this stub stores any float as
            // given.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }

        /// <summary>How far the content is scrolled, from 0 (first page) to 1 (last); setting it moves the content there.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = HiddenWidth();
                return hidden <= 0f ? 0f : -content.localPosition.x / hidden;
            }
            set
            {
                float hidden = HiddenWidth();
                if (hidden <= 0f || !float.IsFinite(value)) return;
                Vector3 position = content.localPosition;
                position.x = -value * hidden;
                content.localPosition = position;
            }
        }

        /// <summary>The content's width past the view, once the layout is rebuilt.</summary>
        float HiddenWidth()
        {
            content.GetComponent<GridLayoutGroup>()?.SetLayout();
            return content.sizeDelta.x;
        }
    }

    public class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public Vector2 cellSize { get; set; }

        public Vector2 spacing { get; set; }

        /// <summary>
        /// Unity's GridLayoutGroup starts with a constraint count of 2, while this stub starts with
        /// 1.
        /// </summary>
        public int constraintCount { get; set; } = 1;

        void LateUpdate() => SetLayout();

        internal void SetLayout()
        {
            int columns = (transform.childCount + constraintCount - 1) / constraintCount;
            var parent = (RectTransform)transform.parent;
            var rect = (RectTransform)transform;
            float width = columns * (cellSize.x + spacing.x) - parent.sizeDelta.x;
            rect.sizeDelta = new Vector2(width < 0f ? 0f : width, rect.sizeDelta.y);
        }
    }
}
