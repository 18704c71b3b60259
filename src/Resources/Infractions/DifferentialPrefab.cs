/*
 * Builds the differential detector, an Efficiency infraction, through the base build with no extra
 * setup.
 */
using TellaDor.Services.Infraction;
using UnityEngine;

[ResourceAsset("Infractions/Differential")]
public class DifferentialPrefab : InfractionPrefab<DifferentialInfraction>
{
    public DifferentialPrefab() : base(InfractionId.Differential, Category.Efficiency)
    {
    }
}
