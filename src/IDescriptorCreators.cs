/*
 * The call CreatorTemplates makes on a creator to build objects for a mode.
 */
using TellaDor.SimulatorModes;
public interface IDescriptorCreators
{
    void CreateGOs(Mode mode);
}
