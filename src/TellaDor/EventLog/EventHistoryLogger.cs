using System;
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.EventLog
{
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
