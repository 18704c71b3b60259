using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The dialog where a goal of the exercise is chosen from the goals it offers.
    /// </summary>
    public class GoalsDialog : MonoBehaviour
    {
        public ListViewGoals Goals;
    }
}
