using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TrainingManager.UI
{
    /// <summary>
    /// The editor's configuration menu: whether saving warns that the exercise was converted from
    /// another product, and whether the exercise's folders exist. An exercise converted from
    /// another product becomes this product's.
    /// </summary>
    public class TMConfigMenu : MonoBehaviour
    {
        public bool SaveWarning { get; set; }

        public bool FoldersCreated { get; set; }

        [Inject]
        private void Construct(TMDialogManager dialogManager, ITrainingManagerEditorGlobalService tmGlobalService, IConfiguration configuration)
        {
            dialogManager.ExerciseConverted += () => tmGlobalService.Exercise.TrainingManagerExercise.Product = configuration.TMBaseProduct;
        }
    }
}
