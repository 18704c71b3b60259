/*
 * Unity objects are compared with Unity's overloaded equality, so a destroyed one counts as null;
 * any other value gets a plain null check. The global subclass makes these checks available
 * without the namespace.
 */
namespace TellaDor.Services
{
    /// <summary>
    /// Null checks that honour UnityEngine.Object's destroyed state.
    /// </summary>
    public class ObjectUtil
    {
        public static bool IsNull(object obj)
        {
            var unityObject = obj as UnityEngine.Object;
            return ReferenceEquals(unityObject, null) ? obj == null : unityObject == null;
        }

        public static bool IsNotNull(object obj)
        {
            return !IsNull(obj);
        }
    }
}

public class ObjectUtil : TellaDor.Services.ObjectUtil
{
}
