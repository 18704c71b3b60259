/*
 * Shows the base popup, then tints the category icon by the infraction category that its data
 * carries.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TellaDor.Services;

namespace TellaDor.HUD
{
public class InfractionPopup : SimplePopup
{
    public Image InfractionCategoryIcon;

    public override void Show(IPopupData data, Func<string, bool> callback)
    {
        base.Show(data, callback);

        // This is a direct cast, so any other data type throws here, after the base popup has
        // already been shown.
        InfractionPopupData infractionPopupData = (InfractionPopupData)data;
        InfractionCategoryIcon.color = infractionPopupData.InfractionCategory == Services.Infraction.Category.InfractionCategory ? InfractionCategoryColor : PraxisCategoryColor;
    }
}
}
