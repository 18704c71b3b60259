/// <summary>
/// The tags a MultiTag gives; each converts to its name where a string tag is read.
/// </summary>
[System.Serializable]
public struct Tags
{
    /// <summary>
    /// Fixed instances whose name matches the field name, e.g. Tags.Cone carries "Cone"; more can
    /// be made through the public constructor.
    /// </summary>
    public static readonly Tags SceneInjectable = new Tags("SceneInjectable");
    public static readonly Tags Emergency = new Tags("Emergency");
    public static readonly Tags Replay = new Tags("Replay");
    public static readonly Tags DisabledInTM = new Tags("DisabledInTM");
    public static readonly Tags RestrictedArea = new Tags("RestrictedArea");
    public static readonly Tags SetParentSync = new Tags("SetParentSync");
    public static readonly Tags DynamicSceneElement = new Tags("DynamicSceneElement");
    public static readonly Tags Cone = new Tags("Cone");
    public static readonly Tags Train = new Tags("Train");
    public static readonly Tags MineCrusher = new Tags("MineCrusher");
    public static readonly Tags GateInside = new Tags("GateInside");
    public static readonly Tags GateOutside = new Tags("GateOutside");
    public static readonly Tags Pallet = new Tags("Pallet");
    public static readonly Tags Cargo = new Tags("Cargo");

    /// <summary>
    /// Private but serialized by Unity through SerializeField, so the name can be set on instances
    /// stored in assets or scenes.
    /// </summary>
    [UnityEngine.SerializeField]
    private string _name;

    public Tags(string name)
    {
        _name = name;
    }

    /// <summary>
    /// Lets a Tags be passed wherever a string is expected; default(Tags) converts to null because
    /// _name is never set.
    /// </summary>
    public static implicit operator string(Tags tag)
    {
        return tag._name;
    }

    /// <summary>
    /// Returns the same name as the implicit conversion to string.
    /// </summary>
    public override string ToString()
    {
        return _name;
    }
}
