// Stand-in for TMPro: TextMeshPro labels, input fields and dropdowns, holding their text and options.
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
    /// A TextMeshPro input field: typed text as the UI input field takes it.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }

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
