/*
 * Lets other code drive the Rewired custom controller tagged OnGUI through a static instance.
 * SetAction stores an axis or button value per action. Each input-source update writes the stored
 * values, using the action's name as the element name.
 */
using System.Collections.Generic;
using Rewired;

public class OnGUIControllerForRewired : CustomControllerForRewired
{
   static OnGUIControllerForRewired instance;

   public static OnGUIControllerForRewired Instance
   {
      get { return instance; }
   }

   readonly Dictionary<InputAction, float> currentAxisStatus = new Dictionary<InputAction, float>();
   readonly Dictionary<InputAction, bool> currentButtonsStatus = new Dictionary<InputAction, bool>();
   public override void Initialize()
   {
      base.Initialize();
      // The most recently initialized instance is the one that Instance returns.
      instance = this;
   }

   public void SetAction(InputAction action, float value)
   {
      currentAxisStatus[action] = value;
   }

   public void SetAction(InputAction action, bool value)
   {
      currentButtonsStatus[action] = value;
   }

   public override void GetInputsFromHardware()
   {
      foreach (KeyValuePair<InputAction, float> pair in currentAxisStatus)
      {
         rewiredController.SetAxisValue(pair.Key.name, pair.Value);
      }

      foreach (KeyValuePair<InputAction, bool> pair in currentButtonsStatus)
      {
         rewiredController.SetButtonValue(pair.Key.name, pair.Value);
      }

      // Only buttons are reset. A button press lasts one poll unless it is set again, while axis
      // values persist until changed.
      CollectionUtils.SetValueToAll(currentButtonsStatus, false);
   }

   public override string GetControllerName()
   {
      return "OnGUI";
   }
}
