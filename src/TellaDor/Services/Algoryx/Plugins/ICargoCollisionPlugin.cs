using System;
using UnityEngine;

namespace TellaDor.Services.Algoryx.Plugins
{
    /// <summary>
    /// Tells when a cargo breaks (given).
    /// </summary>
    public interface ICargoCollisionPlugin
    {
        event Action<GameObject> OnCargoBroken;
    }
}
