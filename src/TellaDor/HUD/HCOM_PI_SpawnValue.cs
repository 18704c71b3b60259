/*
 * Spawn-point button: a pointer click asks the vehicle spawner service to spawn at its
 * descriptor's index, then raises OnClickPISelectable with its own Selectable.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_SpawnValue : AbstractHComponent, IPointerClickHandler
    {
        [Inject] private IVehicleSpawnerService _vehicleSpawnerService;

        private HDES_PI_SpawnValue piDescriptor;

        /// <summary>
        /// Event called when a PI button is clicked (use 'this' if necessary)
        /// </summary>
        public event System.Action<Selectable> OnClickPISelectable;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            piDescriptor = descriptor as HDES_PI_SpawnValue;
        }

        /// <summary>
        /// The spawn request is sent before listeners such as HCOM_PI_Spawn record the selection.
        /// piDescriptor is null unless InitializeComponent received an HDES_PI_SpawnValue.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            _vehicleSpawnerService.RequestSpawnAt(piDescriptor.SpawnPointIndex);

            if (OnClickPISelectable != null)
                OnClickPISelectable.Invoke(GetComponent<Selectable>());
        }

        public override void ShowComponent(object screenData)
        {
            
        }
    }
}
