public static class Tags
{
    public const string SceneInjectable = "SceneInjectable";
    public const string Emergency = "Emergency";
    public const string Replay = "Replay";
    public const string DisabledInTM = "DisabledInTM";
    public const string RestrictedArea = "RestrictedArea";
    public const string SetParentSync = "SetParentSync";
    public const string DynamicSceneElement = "DynamicSceneElement";
}
