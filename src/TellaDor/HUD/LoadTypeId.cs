/*
 * Enum of load type ids, as listed in HUDConfigurationParametersData.AllowableLoadTypeList.
 */
namespace TellaDor.HUD
{
    public enum LoadTypeId
    {
    }
}
