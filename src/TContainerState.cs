/// <summary>
/// What a container's digging tool does to the terrain.
/// </summary>
public enum TContainerState
{
    IDLE,
    DIGG,
    PUSH,
    DUMP
}
