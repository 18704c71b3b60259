/*
 * Creates a writer of the traffic service's intensity only when a traffic service exists and the
 * exercise's scenario is marked with traffic in the parameters database.
 */
using System.Linq;
using TellaDor.Configuration;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The traffic intensity, in an exercise whose scenario has traffic.
    /// </summary>
    public static class TrafficWriter
    {
        private const string ScenarioParam = "SCENARIO";

        public static IBusWriter Create(IDataBusService bus, ITrafficService traffic, IConfiguration configuration, IContextService context)
        {
            // A scenario with no matching database value gives null, which is not "1", so no
            // writer is made.
            if (ObjectUtil.IsNull(traffic) || !context.OriginalExerciseParameteres.TryGetValue(ScenarioParam, out var scenario)
                || configuration.OriginalSimParametersDB.GetParamByID(ScenarioParam).Values.FirstOrDefault(v => v.Value == scenario)?.HasTraffic != "1")
            {
                return null;
            }
            return new SourceWriter(bus, new[] { DataBusKey.TrafficIntensity }, () => traffic.TrafficIntensity);
        }
    }
}
