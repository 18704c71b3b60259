/// <summary>
/// The input actions a behaviour's action id is chosen from; the ids themselves are those of the
/// Rewired input manager.
/// </summary>
public static class RewiredActions
{
}
