/*
 * Empty marker interface; ScenerySetting implements it alongside ScriptableObject.
 */
namespace TellaDor.Services.SceneryService
{
    public interface ISettings
    {
    }
}
