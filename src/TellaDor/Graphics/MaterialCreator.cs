using TellaDor.SimulatorModes;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Sets a described part's materials for a mode; the descriptor carries no material settings
    /// in this build, so there is nothing to change.
    /// </summary>
    public static class MaterialCreator
    {
        public static void SetProperties(MaterialDescriptor descriptor, Mode mode)
        {
        }
    }
}
