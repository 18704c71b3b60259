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
}
