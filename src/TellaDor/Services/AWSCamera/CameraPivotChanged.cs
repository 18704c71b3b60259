/*
 * A handler for a logic camera taking a pivot of a view type.
 */
namespace TellaDor.Services.AWSCamera
{
    public delegate void CameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type);
}
