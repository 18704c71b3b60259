namespace TellaDor.HUD
{
    /// <summary>
    /// The description a list row's buttons show; a row takes a fresh one with its data.
    /// </summary>
    [System.Serializable]
    public class ButtonDescriptionInfo
    {
    }
}
