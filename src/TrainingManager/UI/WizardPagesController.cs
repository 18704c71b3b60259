/*
 * Shows the wizard's pages one at a time. Activate opens the wizard at the first page, and each
 * Advance moves one page on, stopping at the last.
 */
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The pages of the exercise wizard, shown one at a time.
    /// </summary>
    public class WizardPagesController : MonoBehaviour
    {
        public GameObject[] pages = new GameObject[0];

        public int CurrentPage { get; private set; }

        public void Activate()
        {
            gameObject.SetActive(true);
            Show(0);
        }

        public void Advance()
        {
            // Clamped to the last page, so advancing there shows the same page again. With no
            // pages the index becomes -1, and no page is shown.
            Show(Mathf.Min(CurrentPage + 1, pages.Length - 1));
        }

        private void Show(int page)
        {
            CurrentPage = page;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].SetActive(i == page);
            }
        }
    }
}
