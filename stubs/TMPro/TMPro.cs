// Stand-in for TMPro: TextMeshPro labels, input fields and dropdowns, holding their text and options; a dropdown keeps its value within its options, and its left and right keys choose its option.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// A TextMeshPro dropdown: a new value, clamped to its options, tells its listeners (a value
    /// set with no options is ignored); while selected, left and right choose the previous and
    /// next option.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEngine.Events.UnityEvent<int>
        {
        }

        private int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return _value; }
            set
            {
                if (_value != value && options.Count > 0)
                {
                    _value = UnityEngine.Mathf.Clamp(value, 0, options.Count - 1);
                    onValueChanged.Invoke(_value);
                }
            }
        }

        public override void OnMove(UnityEngine.EventSystems.AxisEventData eventData)
        {
            int step = eventData.moveDir == UnityEngine.EventSystems.MoveDirection.Right ? 1 : eventData.moveDir == UnityEngine.EventSystems.MoveDirection.Left ? -1 : 0;
            if (step == 0)
            {
                base.OnMove(eventData);
            }
            else if (IsInteractable() && _value + step >= 0 && _value + step < options.Count)
            {
                value = _value + step;
            }
        }

        [System.Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}
