namespace TellaDor.Services
{
    /// <summary>
    /// Base of the plain (not MonoBehaviour) services; the helper tells a second initialization.
    /// </summary>
    public abstract class AbstractService : IService
    {
        protected const string SERVICE_INITIALIZED_TWICE_ERRMSG = "Service {0} initialized twice";

        private readonly ServiceHelper _serviceHelper;

        protected AbstractService(ServiceHelper serviceHelper)
        {
            _serviceHelper = serviceHelper;
        }

        public virtual string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; protected set; }

        public abstract event ServiceReady OnServiceReady;

        public abstract event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// True when this service has already been initialized in the scene.
        /// </summary>
        protected bool CheckInstance()
        {
            return !_serviceHelper.Register(this);
        }
    }
}
