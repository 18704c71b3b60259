using TellaDor.SimulatorModes;
using UnityEngine;
/// <summary>
/// Creates, for one descriptor on a prefab, the objects the descriptor names.
/// </summary>
public abstract class DescriptorCreators<TDescriptor, TCreator> where TDescriptor : Component
{
    public TDescriptor Descriptor { get; set; }

    public abstract void CreateGOs(Mode mode);
}
