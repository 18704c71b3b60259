public static class Tags
{
    public const string SceneInjectable = "SceneInjectable";
}
