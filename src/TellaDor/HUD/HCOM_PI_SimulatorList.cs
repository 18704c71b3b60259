/*
 * Rebuilds a list of rows from the remote file service, either the sessions found or the replays
 * at the context's Remote_IP, as the descriptor's Replays flag chooses. Showing refreshes at once,
 * and Update polls only the sessions list. Rows are rebuilt only when the data changes; each comes
 * from the descriptor's row prefab through the container, so its injected fields are filled, and
 * is then named and given its data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TellaDor.Services;
using TellaDor.Services.HttpServices;
using TellaDor.Services.RemoteFile;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Fills a list of the instructor's station from the simulators' file servers: the sessions
    /// found, asked again every second so that a session that ends leaves the list, or the recorded
    /// sessions of the simulator chosen ("Remote_IP"). Each row's buttons are named after it
    /// (JoinST-0001, ReplaysST-0001, LoadCircuit).
    /// </summary>
    public class HCOM_PI_SimulatorList : AbstractHComponent
    {
        private const float RefreshSeconds = 1f;

        [Inject] private IRemoteFileService _remoteFileService;
        [Inject] private IContextService _contextService;
        [Inject] private DiContainer _container;

        private HDES_PI_SimulatorList _listDescriptor;
        private string _shown;
        private float _nextRefresh;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _listDescriptor = (HDES_PI_SimulatorList)descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            Refresh();
        }

        private void Update()
        {
            // The descriptor stays null until InitializeComponent runs, and a replays list is
            // refetched only when the component is shown.
            if (ObjectUtil.IsNotNull(_listDescriptor) && !_listDescriptor.Replays && Time.time >= _nextRefresh)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // Set first, so a refresh from ShowComponent also pushes the next poll a full
            // RefreshSeconds away.
            _nextRefresh = Time.time + RefreshSeconds;
            IList rows = _listDescriptor.Replays
                ? (IList)_remoteFileService.GetReplays(_contextService.GetVariableValue<string>("Remote_IP"))
                : _remoteFileService.FindSessions();
            string shown = JsonConvert.SerializeObject(rows);
            // Comparing the JSON text rather than list references skips the rebuild when the data
            // is unchanged; _shown starts null, so the first call always builds.
            if (shown == _shown)
            {
                return;
            }
            _shown = shown;
            foreach (Transform row in _listDescriptor.Rows.Cast<Transform>().ToList())
            {
                Destroy(row.gameObject);
                // Destroy only takes effect at the end of the frame, so detaching takes the row
                // out of Rows at once.
                row.SetParent(null, false);
            }
            foreach (object data in rows)
            {
                GameObject row = _container.InstantiatePrefabResource(_listDescriptor.RowPrefab, _listDescriptor.Rows);
                Name(row, data);
                row.GetComponent<HWidget>().ApplyData(data);
            }
        }

        private static void Name(GameObject row, object data)
        {
            var session = data as SimulatorNetSession;
            // Sessions are identified by serial number and replays by SessionInfo's session id;
            // the id is appended to each direct child's name, so a child named Join in the row of
            // ST-0001 becomes JoinST-0001.
            string id = session != null ? session.SerialNumber : ((SessionInfo)data).SessionId;
            foreach (Transform child in row.transform.Cast<Transform>().ToList())
            {
                child.name += id;
            }
        }
    }
}
