/// <summary>
/// A local axis of a transform.
/// </summary>
public enum Axis
{
    X,
    Y,
    Z
}
