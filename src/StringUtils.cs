public static class StringUtils
{
    private const string CloneSuffix = "(Clone)";

    public static string RemoveCloneSuffix(string name) => name.EndsWith(CloneSuffix) ? name.Substring(0, name.Length - CloneSuffix.Length) : name;

    /// <summary>
    /// The bundle path of a prefab: "Prefabs/NAME".
    /// </summary>
    public static string ToBundlePrefabString(string name) => "Prefabs/" + name;
}
