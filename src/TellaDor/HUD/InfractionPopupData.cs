/*
 * Popup data that also carries the infraction category used for the icon tint.
 */
using TellaDor.Services;

namespace TellaDor.HUD
{
public class InfractionPopupData : PopUpData
{
    public Services.Infraction.Category InfractionCategory { get; set; }
}
}
