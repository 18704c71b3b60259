// Stand-in for UnityEngine.UI: graphics and selectables that hold their state; buttons click, selectables navigate.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public Material material { get; set; }

        public RectTransform rectTransform => transform as RectTransform;

        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // The alpha is set at once here, and duration and ignoreTimeScale are ignored; Unity
            // fades it over the duration.
            canvasRenderer.SetAlpha(alpha);
        }
    }

    public class CanvasRenderer
    {
        private float _alpha = 1f;

        public float GetAlpha()
        {
            return _alpha;
        }

        public void SetAlpha(float alpha)
        {
            _alpha = alpha;
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;

        public bool resizeTextForBestFit { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }

        public Sprite pressedSprite { get; set; }
    }

    /// <summary>
    /// Navigation moves up and down through the active selectables of the same canvas, in
    /// hierarchy order.
    /// </summary>
    public class Selectable : MonoBehaviour, IMoveHandler
    {
        public enum Transition
        {
            ColorTint,
            SpriteSwap
        }

        public bool interactable { get; set; } = true;

        public Transition transition { get; set; } = Transition.ColorTint;

        public SpriteState spriteState { get; set; }

        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public bool IsInteractable()
        {
            return interactable && !EventSystem.Blocked(gameObject);
        }

        public virtual void Select()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Up and down go to the previous and next selectable of the canvas; one inside another
        /// (such as a selector's arrows) lies beside it, not above or below.
        /// </summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            // Up and down follow hierarchy order here, while Unity's automatic navigation picks
            // the nearest selectable by position on screen.
            int step = eventData.moveDir == MoveDirection.Down ? 1 : eventData.moveDir == MoveDirection.Up ? -1 : 0;
            Canvas canvas = GetComponentInParent<Canvas>();
            if (step == 0 || canvas == null)
            {
                return;
            }
            List<Selectable> all = new List<Selectable>(canvas.GetComponentsInChildren<Selectable>());
            all.RemoveAll(s => s != this && (!s.IsInteractable() || s.transform.parent.GetComponentInParent<Selectable>() != null));
            int next = all.IndexOf(this) + step;
            if (next >= 0 && next < all.Count)
            {
                all[next].Select();
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public Graphic targetGraphic;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        public void OnSubmit(BaseEventData eventData)
        {
            if (IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }

        /// <summary>
        /// Empty in this stub; in Unity, pressing a slider sets its value from the pointer's
        /// position.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Scrollbar : Selectable
    {
        public float size { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class Dropdown : Selectable
    {
        public List<OptionData> options { get; set; } = new List<OptionData>();

        [Serializable]
        public class OptionData
        {
            public string text;
        }
    }

    /// <summary>
    /// While selected, takes the text typed this frame; a backspace removes the last character.
    /// Selecting it selects its text, which the first character typed replaces. Its edit ends
    /// with a submit (Return) or when another object is selected.
    /// </summary>
    public class InputField : Selectable, ISubmitHandler, ISelectHandler, IDeselectHandler
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private bool _textSelected;

        public string text { get; set; } = string.Empty;

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public void OnSelect(BaseEventData eventData)
        {
            _textSelected = true;
        }

        public void OnSubmit(BaseEventData eventData)
        {
            onEndEdit.Invoke(text);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            onEndEdit.Invoke(text);
        }

        private void Update()
        {
            if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != gameObject || !IsInteractable())
            {
                return;
            }
            foreach (char c in Input.inputString)
            {
                text = _textSelected ? (c == '\b' ? string.Empty : c.ToString()) : c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
                _textSelected = false;
            }
        }
    }
}
