/// <summary>
/// Null checks called on the object itself, honouring UnityEngine.Object's destroyed state.
/// </summary>
public static class ObjectExtensions
{
    public static bool IsNull(this object obj)
    {
        return TellaDor.Services.ObjectUtil.IsNull(obj);
    }

    public static bool IsNotNull(this object obj)
    {
        return TellaDor.Services.ObjectUtil.IsNotNull(obj);
    }
}
