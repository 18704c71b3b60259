// Shows the walker and starts it along its route.
Logger.Log("Routes started");
FreeRoute.Enable("Walker", true);
FreeRoute.Play("Walker");
