// Opens the gate and tells the driver where to go.
Logger.Log("Exercise started");
Infractions.StartChecking("WrongGearShift");
Trigger.Enable("Gate", true);
Logger.ShowMessage("Drive to the gate");
Navigation.Start("Gate");
