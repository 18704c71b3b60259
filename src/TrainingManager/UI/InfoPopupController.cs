using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    /// <summary>
    /// A popup showing a title, subtitle and content with a coloured title and an icon.
    /// </summary>
    public class InfoPopupController : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI subtitle;
        public TextMeshProUGUI content;
        public Image icon;

        public void ShowPopup(string titleText, string subtitleText, string contentText, Color? titleColor, Sprite iconSprite)
        {
            title.text = titleText;
            title.color = titleColor ?? title.color;
            subtitle.text = subtitleText;
            content.text = contentText;
            icon.sprite = iconSprite;
            gameObject.SetActive(true);
        }

        public void ClosePopup()
        {
            gameObject.SetActive(false);
        }
    }
}
