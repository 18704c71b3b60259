/*
 * Abstract base for GUI actions that gives subclasses the injected GUI service and a log prefix.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class GUIFsmStateAction : FsmStateAction
    {

        [Inject] 
        protected IGUIService guiService;

        /// <summary>
        /// The tag comes from the base type, so every subclass logs with the same prefix.
        /// </summary>
        protected readonly string logTag = typeof(GUIFsmStateAction).ToString();
    }
}
