/*
 * ScriptableObject asset whose only data is the integer list idsToSend.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryToBabel : ScriptableObject
    {
        public List<int> idsToSend;
    }
}
