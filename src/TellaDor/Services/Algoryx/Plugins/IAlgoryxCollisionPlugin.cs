using agxCollide;

namespace TellaDor.Services.Algoryx.Plugins
{
    /// <summary>
    /// One kind of collision found in the contacts of the AGX simulation.
    /// </summary>
    public interface IAlgoryxCollisionPlugin
    {
        void OnContact(GeometryContact contact);
    }
}
