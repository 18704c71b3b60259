/*
 * Asset holding an editable list of infraction ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public class InfractionFilter : ScriptableObject
    {
        public List<InfractionId> ApplicableInfractions;
    }
}
