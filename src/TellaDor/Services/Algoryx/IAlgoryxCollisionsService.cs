namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// Hands the contacts of the AGX simulation to its plugins, each a kind of collision.
    /// </summary>
    public interface IAlgoryxCollisionsService
    {
        T GetPlugin<T>() where T : class;
    }
}
