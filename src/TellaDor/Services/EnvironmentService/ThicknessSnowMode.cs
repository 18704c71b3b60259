namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// How thick the snow on a deformable surface lies; carried by its int value.
    /// </summary>
    public enum ThicknessSnowMode
    {
    }
}
