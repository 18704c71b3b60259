// Stand-in for TMPro: the input field, typed into like the UI input field.
namespace TMPro
{
    public class TMP_InputField : UnityEngine.UI.InputField
    {
        public UnityEngine.UI.Graphic placeholder;
    }
}
