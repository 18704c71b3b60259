namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// The exercise itself: "OnStart" runs when it starts, then "OnUpdate" again each time it ends
    /// while updates are on.
    /// </summary>
    public class SmartExercise : SmartObject
    {
        public bool ExerciseUpdateExecute { get; set; }

        public void OnStart()
        {
            Execute("OnStart");
            ExerciseUpdateExecute = true;
        }

        public void Update()
        {
            if (ExerciseUpdateExecute)
            {
                Execute("OnUpdate");
            }
        }
    }
}
