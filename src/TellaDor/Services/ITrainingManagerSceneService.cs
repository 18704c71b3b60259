/*
 * Gives an exercise's steps and scripts its smart objects, goals, steps, prefabs and folder, a
 * call to end it, and an event for its end.
 */
using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The running Training Manager exercise as its steps and scripts see it.
    /// </summary>
    public interface ITrainingManagerSceneService : ISceneService
    {
        event Action OnExerciseEnded;

        /// <summary>
        /// The smart types are written with their full MojoSharp names because no using directive
        /// brings that namespace in.
        /// </summary>
        MojoSharp.SmartObjects.SmartExercise SmartExercise { get; }
        MojoSharp.SmartObjects.SmartUserVehicle SmartUserVehicle { get; }
        TrainingManagerScenePrefabs Prefabs { get; }

        string GetExerciseFolder();
        void AddSmartObject(MojoSharp.SmartObjects.SmartObject smartGo);
        void DeclareObjective(TMGoal goal);
        MojoSharp.Context.Objective GetObjective(TMGoal goal);
        void EndExercise();
        T GetStep<T>() where T : BaseTrainingManagerStep;
    }
}
