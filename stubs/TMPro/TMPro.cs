// Stand-in for TMPro: TextMeshPro labels and dropdowns, holding their text and options.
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

    public class TMP_Dropdown : Selectable
    {
        public List<OptionData> options { get; set; } = new List<OptionData>();

        [System.Serializable]
        public class OptionData
        {
            public string text;
        }
    }
}
