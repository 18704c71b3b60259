// Stand-in for UnityEngine: KeyCode.
namespace UnityEngine
{
    /// <summary>
    /// Only a few of Unity's key codes are defined.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F2 = 283,
        Mouse0 = 323
    }
}
