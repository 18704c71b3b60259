using System.Collections.Generic;
using MojoSharp.SmartObjects;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// A pallet of the exercise stands inside one of its triggers when its position lies within the
    /// trigger's collider; an unknown trigger or pallet is reported and answers false.
    /// </summary>
    public class IsInsideTriggerHelper : IIsInsideTriggerHelper
    {
        [Inject] private TrainingManagerSceneService _tmService;

        public bool IsInsideTrigger(string triggerName, string palletName)
        {
            GameObject pallet;
            if (!_tmService.SceneTMPallets.TryGetValue(palletName, out pallet))
            {
                Debug.LogError("Pallet.IsInsideTrigger: the exercise has no pallet named " + palletName);
                return false;
            }
            Collider trigger = FindTrigger(triggerName);
            if (trigger == null)
            {
                Debug.LogError("Pallet.IsInsideTrigger: the exercise has no trigger named " + triggerName);
                return false;
            }
            return trigger.bounds.Contains(pallet.transform.position);
        }

        private Collider FindTrigger(string triggerName)
        {
            try
            {
                SmartObject smartObject = _tmService.MojoManager.Context.GetSmartObject(triggerName);
                return smartObject is SmartTrigger ? smartObject.GetComponent<Collider>() : null;
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }
    }
}
