/*
 * Driver licence panel: a points text and a list of bar objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public class HDES_IG_DriverLicensePanel : AbstractHComponentDescriptor
    {
        public Text licensePoints;
        public List<GameObject> bars = new List<GameObject>();
    }
}
