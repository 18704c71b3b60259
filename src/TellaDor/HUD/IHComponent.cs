/*
 * Contract for HUD components that are shown and hidden without arguments.
 */
namespace TellaDor.HUD
{
    public interface IHComponent
    {
        void ShowComponent();

        void HideComponent();
    }
}
