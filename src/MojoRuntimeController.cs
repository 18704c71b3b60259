using System.Collections.Generic;
using TrainingManager;
using TrainingManager.Scripting;

/// <summary>
/// The editor's panel of the exercise's runtime scripts (its start script and the others it runs).
/// </summary>
public class MojoRuntimeController : MojoPanelController
{
    protected override List<TMScript> ExerciseScripts => _tmGlobalService.Exercise.TrainingManagerExercise.RuntimeScripts;
}
