// Stand-in for UnityEngine.UI: toggles that flip on a click, one on at a time in a group.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleGroup _group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic;

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                _group = value;
                _group?.Toggles.Add(this);
            }
        }

        /// <summary>
        /// Turning a grouped toggle on turns the others of its group off; a grouped toggle that is
        /// on stays on when clicked.
        /// </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (value && _group != null)
                {
                    _group.Toggles.ForEach(t => t.isOn = t == this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
            {
                isOn = !_isOn || _group != null;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public List<Toggle> Toggles { get; } = new List<Toggle>();
    }
}
