using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TrainingManager.UI
{
    /// <summary>
    /// The dialog where a goal of the exercise is chosen from the goals it offers: the editor's
    /// goals, which gain the exercise's goals each time the dialog opens.
    /// </summary>
    public class GoalsDialog : MonoBehaviour
    {
        public ListViewGoals Goals;

        [Inject]
        private ITrainingManagerEditorGlobalService _tmGlobalService;

        private void OnEnable()
        {
            var offered = _tmGlobalService.DataSources.Goals;
            offered.AddRange(_tmGlobalService.Exercise.TrainingManagerExercise.Goals.Except(offered).ToList());
            Goals.DataSource = offered;
        }
    }
}
