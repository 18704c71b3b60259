// The first gate counts once a pass.
Logger.Log("First gate entered");
Objective.Increase("tm_gates_goal");
