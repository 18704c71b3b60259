using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    /// <summary>
    /// The exercise's global parameters page, with its cover image.
    /// </summary>
    public class GlobalExerciseParamsController : MonoBehaviour
    {
        public Image PreviewImage;
        public GameObject PreviewImagePlaceholder;
    }
}
