Logger.Log("First gate left");
