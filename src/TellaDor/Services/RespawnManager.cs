/*
 * Watches restricted-area triggers in the scene. When the user's vehicle enters one, it shows a
 * popup and moves the vehicle to the nearest spawn point through the spawner service. Areas are
 * found once in the constructor, and Release unsubscribes them and drops the references.
 */
using TellaDor.HUD;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services
{
    public class RespawnManager
    {
        private IVehicleSpawnerService vehicleSpawnerService;
        private IGUIService guiService;

        private RigidBodyObservable[] rigidBodyObservables;

        private PopUpData pdata;

        public RespawnManager(IVehicleSpawnerService vehicleSpawner, IGUIService gService)
        {
            vehicleSpawnerService = vehicleSpawner;
            guiService = gService;


            // The scene is searched only once, at construction, so observables added later are not
            // watched.
            rigidBodyObservables = Object.FindObjectsOfType<RigidBodyObservable>();
            InitManagerMessages();
            SubscribeToRestrictedAreas();
        }

        private void SubscribeToRestrictedAreas()
        {
            for (int i = 0; i < rigidBodyObservables.Length; i++)
            {
                // Only observables whose object has a MultiTag with the RestrictedArea tag are
                // subscribed. Unsubscribing uses the same check, so both sides cover the same
                // handlers.
                if (ObjectUtil.IsNotNull(rigidBodyObservables[i].gameObject.GetComponent<MultiTag>()))
                {
                    if (rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag(Tags.RestrictedArea))
                    {
                        rigidBodyObservables[i].OnTriggerEnterObserver += OnTriggerEnterToRestrictedArea;
                    }
                }
            }
        }

        private void OnTriggerEnterToRestrictedArea(Collider col, GameObject self)
        {
            // Reacts only to trigger colliders on the "P_UserVehicle" layer; other bodies entering
            // the area are ignored.
            if (col.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle") && col.isTrigger)
            {
                // The popup is shown before the respawn request is fired.
                ShowRespawnPopup();
                vehicleSpawnerService.SpawnToTheNearestPoint();
            }
        }

        private void UnsubscribeToRestrictedAreas()
        {
            for (int i = 0; i < rigidBodyObservables.Length; i++)
            {
                if (ObjectUtil.IsNotNull(rigidBodyObservables[i].gameObject.GetComponent<MultiTag>()))
                {
                    if (rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag(Tags.RestrictedArea))
                    {
                        rigidBodyObservables[i].OnTriggerEnterObserver -= OnTriggerEnterToRestrictedArea;
                    }
                }
            }
        }

        public void Release()
        {
            UnsubscribeToRestrictedAreas();
            rigidBodyObservables = null;
            pdata = null;
        }
 
        private void InitManagerMessages()
        {
            // The popup data is built once and reused for every respawn. Title and message hold
            // locution keys, and the popup closes on its own without hiding the screen.
            pdata = ScriptableObject.CreateInstance<PopUpData>();
            pdata.title = "Locution_0074";
            pdata.message = "Locution_1572";
            pdata.closeAt = 4;
            pdata.hideScreenOnShow = false;
            pdata.autoClose = true;

        }

        private void ShowRespawnPopup()
        {
            guiService.ShowPopup(pdata, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);
        }
    }
}
