using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using TellaDor.Services.Algoryx.Plugins;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// Listens to the contacts of the scene's AGX simulation and hands each to its plugins.
    /// </summary>
    public class AlgoryxCollisionsService : IAlgoryxCollisionsService
    {
        private readonly List<IAlgoryxCollisionPlugin> _plugins = new List<IAlgoryxCollisionPlugin> { new CargoCollisionPlugin() };

        public AlgoryxCollisionsService()
        {
            Simulation.Instance.ContactCallbacks.OnContact(contact => _plugins.ForEach(p => p.OnContact(contact)));
        }

        public T GetPlugin<T>() where T : class
        {
            return _plugins.OfType<T>().FirstOrDefault();
        }
    }
}
