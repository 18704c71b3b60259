/*
 * Binds a Rewired custom controller, found by the injected player name and by the tag that
 * GetControllerName returns, and feeds it on every Rewired input-source update by calling the
 * subclass's GetInputsFromHardware. Initialize must run before any polling, and Dispose detaches
 * the update handler.
 */
using Rewired;
using System;
using UnityEngine;
using Zenject;

public abstract class CustomControllerForRewired : IInitializable, IDisposable
{
   [Inject(Id = "InputPlayerName")]
   string inputPlayerName;
   protected CustomController rewiredController;

   public abstract string GetControllerName();
   public abstract void GetInputsFromHardware();

   public virtual void Initialize()
   {
      // Zenject fills the injected player name before it calls Initialize, so the lookup can use
      // it; a missing controller is only logged and the handler is still attached.
      this.rewiredController = GetController();

      if (rewiredController == null)
         Debug.LogWarning("Controller for rewired Error --> " + GetControllerName() + " not found in player " + GetPlayerName());

      ReInput.InputSourceUpdateEvent += OnInputSourceUpdate;
   }

   public virtual void Dispose()
   {
      ReInput.InputSourceUpdateEvent -= OnInputSourceUpdate;
   }

   CustomController GetController()
   {
      return ReInput.players.GetPlayer(GetPlayerName()).controllers.GetControllerWithTag<CustomController>(GetControllerName());
   }

   void OnInputSourceUpdate()
   {
      GetInputsFromHardware();
   }

   public string GetPlayerName()
   {
      return this.inputPlayerName;
   }
}
