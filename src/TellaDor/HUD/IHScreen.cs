using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A screen that the GUI service builds from its prefab, shows on its monitor and hides.
    /// </summary>
    public interface IHScreen
    {
        void InitializeScreen();

        void ShowScreen(object screenData);

        void HideScreen();

        int GetMonitorIndexForThisScreen();

        bool MustShowMonitorBackground();

        string GetMaterialBackgroundName();
    }

    /// <summary>
    /// Something in the GUI stack: GoBack when another is shown over it, GoFront when it is on top
    /// again.
    /// </summary>
    public interface IStackable
    {
        void GoBack();

        void GoFront();
    }

    public interface IScreenHasSelectableObject
    {
        GameObject firstSelectableObject { get; set; }

        GameObject lastSelectedObject { get; set; }
    }

    public interface ICanShowMessages
    {
        void ShowMessage(IHUDMessage message);

        void HideMessage();
    }

    public interface IHComponent
    {
        void ShowComponent();

        void HideComponent();
    }

    public interface IHComponentDescriptor
    {
    }
}
