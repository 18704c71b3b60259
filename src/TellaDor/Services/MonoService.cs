using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Base of the services that live on a GameObject.
    /// </summary>
    public abstract class MonoService : MonoBehaviour, IService
    {
        public virtual string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; protected set; }

        public abstract event ServiceReady OnServiceReady;

        public abstract event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// The severity a service reports its failures with, as the error levels give it.
        /// </summary>
        protected enum ExceptionLevel
        {
            ERROR = CodeErrorLevel.ERROR
        }

        /// <summary>
        /// True when another live instance of this service's type exists in the loaded scenes.
        /// </summary>
        protected bool CheckInstance()
        {
            return FindObjectsOfType(GetType()).Length > 1;
        }
    }
}
