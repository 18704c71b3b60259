/*
 * Builds the vegetation settings, the country-to-vegetation setting and the circuit's props scene.
 * The two assets are ScriptableObjects filled with fixed values. The scene builder adds a
 * vegetation system with its cells and two tunnel triggers.
 */
using System.Linq;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using AwesomeTechnologies.VegetationStudio;
using AwesomeTechnologies.VegetationSystem;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The vegetation of the sceneries: nearer and thinner in VR, snow on the plants growing with the
/// snow's intensity, and one baked vegetation (a blank placeholder) per kind of vegetation.
/// </summary>
[ResourceAsset("Settings/VegetationSetting")]
public class VegetationSettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<VegetationSetting>();
        setting.simulationDistance = new VegetationSetting.VegetationDistance { vegetationDistance = 120f, treeDistance = 300f, billboardDistance = 1500f };
        // Low visibility halves the near distances (120 to 60 m for vegetation, 300 to 150 m for
        // trees) and cuts billboards from 1500 to 500 m.
        setting.simulationLowVisibilityDistance = new VegetationSetting.VegetationDistance { vegetationDistance = 60f, treeDistance = 150f, billboardDistance = 500f };
        // VR thins trees to 80% and plants and grass to half, and draws everything nearer than the
        // simulation distances above.
        setting.vrDensity = new VegetationSetting.VegetationDensity { treeDensity = 0.8f, plantDensity = 0.5f, grassDensity = 0.5f };
        setting.vrDistance = new VegetationSetting.VegetationDistance { vegetationDistance = 80f, treeDistance = 200f, billboardDistance = 1000f };
        // VR reuses the simulation's low-visibility distances rather than defining its own.
        setting.vrLowVisibilityDistance = setting.simulationLowVisibilityDistance;
        // Keyed by snow intensity. NONE gives 0, HIGH gives the full 1, and LOW and MODERATE step
        // between at 0.3 and 0.6.
        setting.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.NONE)] = 0f;
        setting.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.LOW)] = 0.3f;
        setting.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.MODERATE)] = 0.6f;
        setting.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.HIGH)] = 1f;
        // One blank package is made per vegetation kind and named from the enum value; TROPICAL
        // gives "TROPICALVegetation".
        foreach (EnvironmentParams.TVegetation vegetation in System.Enum.GetValues(typeof(EnvironmentParams.TVegetation)))
        {
            var package = ScriptableObject.CreateInstance<PersistentVegetationStoragePackage>();
            package.name = vegetation + "Vegetation";
            setting.packages.Add(new VegetationSetting.VegetationPackage { vegetation = vegetation, package = package });
        }
        return setting;
    }
}

/// <summary>
/// What each country grows: temperate by default, tropical in Brazil, arid in Mexico,
/// mediterranean in Spain.
/// </summary>
[ResourceAsset("Settings/LocalizationDataSetting")]
public class LocalizationDataSettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var data = ScriptableObject.CreateInstance<LocalizationDataSetting>();
        // Walks the entries the new setting already holds, so if it holds none, nothing is
        // assigned. Each entry's value object is changed while the dictionary itself is left
        // alone, which keeps the enumeration valid.
        foreach (var entry in data.Setting)
        {
            var vegetation = ScriptableObject.CreateInstance<VegetationLocalizationSetting>();
            // Any country other than these three falls to the default case and gets temperate
            // vegetation.
            vegetation.VegetationType = entry.Key.Localization switch
            {
                LocalizationParams.TLocalization.BR => EnvironmentParams.TVegetation.TROPICAL,
                LocalizationParams.TLocalization.MX => EnvironmentParams.TVegetation.ARID,
                LocalizationParams.TLocalization.ES => EnvironmentParams.TVegetation.MEDITERRANEAN,
                _ => EnvironmentParams.TVegetation.TEMPERATE
            };
            entry.Value.VegetationLocalizationSetting = vegetation;
        }
        return data;
    }
}

/// <summary>
/// The circuit's props: its vegetation system, four cells with their baked vegetation, and a
/// tunnel 300 m ahead of the start whose mouths switch the shadows.
/// </summary>
[SceneBuilder("Circuit_Props")]
public class CircuitPropsScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        var manager = new GameObject("VegetationStudioPro").AddComponent<VegetationStudioManager>();
        var system = new GameObject("VegetationSystemPro").AddComponent<VegetationSystemPro>();
        // Passing false keeps the system's local transform, so it sits at the manager's origin.
        system.transform.SetParent(manager.transform, false);
        system.PersistentVegetationStorage = system.gameObject.AddComponent<PersistentVegetationStorage>();
        // Four cells are made, each a separate new instance with nothing baked in yet.
        system.VegetationCellList = Enumerable.Range(0, 4).Select(i => new VegetationCell()).ToList();
        manager.VegetationSystemList.Add(system);
        // The entrance sits at z = 300 and the exit at z = 400, so the stretch between the two
        // triggers is 100 m long.
        TunnelMouth("TunnelEntrance", 300f);
        TunnelMouth("TunnelExit", 400f);
    }

    private static void TunnelMouth(string name, float distance)
    {
        var mouth = new GameObject(name);
        // The box is centred 2 m up. With a size of 12 by 6 by 1, it spans 6 m to each side, from
        // -1 to 5 m in height, and 1 m along the road.
        mouth.transform.position = new Vector3(0f, 2f, distance);
        var trigger = mouth.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(12f, 6f, 1f);
        mouth.AddComponent<MultiTag>().tags.Add(Tags.SceneInjectable);
        // Each mouth carries a trigger collider, the scene-injectable tag and a
        // ShadowTunnelTrigger.
        mouth.AddComponent<Perception.ShadowTunnelTrigger>();
    }
}
