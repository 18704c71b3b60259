using System;
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.EventLog
{
    /// <summary>
    /// One logged event of the exercise: its name and the exercise time it happened at.
    /// </summary>
    [Serializable]
    public class EventHistory
    {
        public string Name;
        public float Time;
    }

    /// <summary>
    /// Logs what happens during the exercise: every infraction the infraction service reports,
    /// the exercise events and the breakdowns.
    /// </summary>
    public class EventHistoryLogger : IInitializable, IDisposable
    {
        [Inject]
        private IInfractionService _infractionService;

        public List<InfractionEventData> infractionHistoryLog = new List<InfractionEventData>();
        public List<EventHistory> eventHistoryLog = new List<EventHistory>();
        public List<EventHistory> breakdownHistoryLog = new List<EventHistory>();

        public void Initialize()
        {
            _infractionService.SubscribeAnyInfraction(infractionHistoryLog.Add);
        }

        public void Dispose()
        {
            _infractionService.UnSubscribeAnyInfraction(infractionHistoryLog.Add);
        }
    }
}
