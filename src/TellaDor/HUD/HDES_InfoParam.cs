/*
 * Parameter info row with a title and an icon. Its value text is private and can only be set
 * through SetParamValue, which does nothing if that text is unassigned.
 */
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_InfoParam : MonoBehaviour
    {
        [SerializeField]
        Text m_value;
        public Text m_Title;
        public Image m_Icon;

        public void SetParamValue(string valuestr)
        {
            if (m_value != null)
                m_value.text = valuestr;
        }
    }
}
