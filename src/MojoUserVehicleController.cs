using System.Collections.Generic;
using TrainingManager;
using TrainingManager.Scripting;

/// <summary>
/// The editor's panel of the user vehicle's scripts.
/// </summary>
public class MojoUserVehicleController : MojoPanelController
{
    protected override List<TMScript> ExerciseScripts => _tmGlobalService.Exercise.TrainingManagerExercise.UserVehicleScripts;
}
