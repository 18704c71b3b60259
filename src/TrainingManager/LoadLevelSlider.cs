/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TrainingManager
{
    public class LoadLevelSlider : MonoBehaviour
    {
    }
}
