using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene side of a Training Manager exercise: its objectives and its end.
    /// </summary>
    public interface ITrainingManagerSceneService
    {
        event Action OnExerciseEnded;

        MojoSharp.Context.Objective GetObjective(TMGoal goal);
    }
}
