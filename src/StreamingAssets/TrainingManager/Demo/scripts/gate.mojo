// The gate counts once, then the exercise ends.
Trigger.Enable("Gate", false);
Objective.Increase("tm_demo_goal_gate");
Logger.HideMessage();
if (Infractions.HasBeenCommitted("WrongGearShift")) {
    Logger.Log("Gate reached with a wrong gear shift");
} else {
    Logger.Log(Operations.Concatenate("Gate reached ", "cleanly"));
}
Timer.FinishExercise();
