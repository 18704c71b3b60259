/// <summary>
/// A container's digging tool: what it is doing and whether it has pushed the terrain.
/// </summary>
[System.Serializable]
public class ManipulatorDigg
{
    public TContainerState _containerState;
    public bool hasPushedMeshes;
}
