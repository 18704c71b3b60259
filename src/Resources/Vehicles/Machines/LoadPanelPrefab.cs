/*
 * Builds a machine's in-game load panel: a root object with an HDES_IG_LoadPanel whose readouts
 * are chosen by vehicle type. Each readout holds one array of ten digit texts per decimal place.
 * Subclasses only pass the object's name and vehicle type. Build calls Digits for each percent
 * readout and Tons for each ton readout, and Tons adds a thousands place after Digits has made the
 * readout's object.
 */
using TellaDor.HUD;
using TellaDor.HUD.Prefabs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game load panel of a machine: the view of its vehicle type, each readout a text per digit
/// value of its units, tens, hundreds (and thousands for tons).
/// </summary>
public abstract class LoadPanelPrefab : IResourceBuilder
{
    private readonly string _name;
    private readonly HDES_IG_LoadPanel.VehicleType _vehicle;

    protected LoadPanelPrefab(string name, HDES_IG_LoadPanel.VehicleType vehicle)
    {
        _name = name;
        _vehicle = vehicle;
    }

    public Object Build()
    {
        var root = new GameObject(_name, typeof(RectTransform));
        var panel = HudPrefabs.Child(root.transform, "LoadPanel").AddComponent<HDES_IG_LoadPanel>();
        panel.Vehicle = _vehicle;
        // Only the panel for this vehicle type is filled. Any type other than loader or dumper,
        // backhoe loader included, gets the backhoe loader panel.
        if (_vehicle == HDES_IG_LoadPanel.VehicleType.IsLoader)
        {
            panel.LoaderInGamePanel = new HDES_IG_LoadPanel.LoaderIGPanel
            {
                LoaderCargoPercent = Digits(new AbstractHComponentDescriptor.Percent(), panel, "CargoPercent"),
                SandUnloadedOnDumper = Tons(panel, "SandOnDumper"),
                RocksUnloadedOnDumper = Tons(panel, "RocksOnDumper"),
                SandUnloadedOnGround = Tons(panel, "SandOnGround"),
                RocksUnloadedOnGround = Tons(panel, "RocksOnGround")
            };
        }
        else if (_vehicle == HDES_IG_LoadPanel.VehicleType.IsDumper)
        {
            panel.DumperInGamePanel = new HDES_IG_LoadPanel.DumperIGPanel
            {
                DumperCargoPercent = Digits(new AbstractHComponentDescriptor.Percent(), panel, "CargoPercent"),
                MaterialUnloadedOnCrusher = Tons(panel, "MaterialOnCrusher")
            };
        }
        else
        {
            panel.BackhoeLoaderInGamePanel = new HDES_IG_LoadPanel.BackhoeLoaderIGPanel
            {
                BackhoeLoaderCargoPercent = Digits(new AbstractHComponentDescriptor.Percent(), panel, "CargoPercent"),
                SandUnloadedOnDumper = Tons(panel, "SandOnDumper"),
                SandUnloadedOnGround = Tons(panel, "SandOnGround")
            };
        }
        return root;
    }

    private static AbstractHComponentDescriptor.TonsCargo Tons(Component panel, string name)
    {
        var tons = Digits(new AbstractHComponentDescriptor.TonsCargo(), panel, name);
        // Find must run after Digits, which created the child named name; the thousands place goes
        // under that same child.
        tons.NumbersUnitThousand = Place(panel.transform.Find(name), "Thousands");
        // Index 0's parent is the thousands place object. Moving it first in sibling order puts
        // the places in the order thousands, hundreds, tens, units.
        tons.NumbersUnitThousand[0].transform.parent.SetAsFirstSibling();
        return tons;
    }

    /// <summary>
    /// The constraint lets one helper fill both Percent and TonsCargo readouts, and Tons relies on
    /// that.
    /// </summary>
    private static T Digits<T>(T readout, Component panel, string name) where T : AbstractHComponentDescriptor.Percent
    {
        var parent = HudPrefabs.Child(panel, name);
        readout.NumbersHundred = Place(parent.transform, "Hundreds");
        readout.NumbersTen = Place(parent.transform, "Tens");
        readout.NumbersUnit = Place(parent.transform, "Units");
        return readout;
    }

    private static Text[] Place(Transform parent, string name)
    {
        var place = HudPrefabs.Child(parent, name);
        // Each place has ten texts, where index i shows digit i, so digits[7] shows 7. All start
        // with alpha 0, fully transparent.
        var digits = new Text[10];
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = HudPrefabs.Child(place.transform, i.ToString()).AddComponent<Text>();
            digits[i].text = i.ToString();
            digits[i].color = new Color(1f, 1f, 1f, 0f);
        }
        return digits;
    }
}
