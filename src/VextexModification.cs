/// <summary>
/// How much a terrain vertex has been worked, before and after the last change (0 to 1); the
/// tile paints it.
/// </summary>
public struct VextexModification
{
    public float prevValue;
    public float actualValue;
}
