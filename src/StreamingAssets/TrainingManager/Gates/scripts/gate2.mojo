// The second gate counts, then the exercise ends.
Logger.Log("Second gate entered");
Objective.Increase("tm_gates_goal");
Timer.FinishExercise();
