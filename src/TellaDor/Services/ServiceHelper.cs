using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Keeps the services initialized in the scene it is bound to.
    /// </summary>
    public class ServiceHelper
    {
        private readonly HashSet<IService> _initialized = new HashSet<IService>();

        public bool Register(IService service)
        {
            return _initialized.Add(service);
        }
    }
}
