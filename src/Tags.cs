public static class Tags
{
    public const string SceneInjectable = "SceneInjectable";
    public const string Emergency = "Emergency";
    public const string Replay = "Replay";
    public const string SetParentSync = "SetParentSync";
}
