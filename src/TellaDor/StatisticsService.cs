/*
 * Builds the statistics for an exercise from a product filter and a vehicle filter, wires each to
 * the data bus or infraction service, and at exercise end gathers their values into the context
 * and an XML string. InitializeInScene must run before OnExerciseEndInScene and GetStaticInfo,
 * since it creates the dictionary both iterate. Entries flagged for the results screen are also
 * added to the shared RESULTS_STATISTICS results parameter, whose earlier values are cleared on
 * each initialization.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor
{
    [CreateAssetMenu(menuName = "Services/StatisticsService")]
    public class StatisticsService : MonoService, IStatisticService
    {
        readonly string logTag = "StatisticsService";
        #region WiredServices
        [Inject] private IDataBusService busService;
        [Inject] private IContextService context;
        [Inject] private IInfractionService infractionService;
        [Inject] private IConfiguration configuration;
        [Inject] private VehicleDynamics.IVehicleService vehicleService;
        #endregion WiredServices

        /// <summary>
        /// Statistics keyed by StatisticId.Id; Add throws on an Id that is already present.
        /// </summary>
        private Dictionary<int, Statist> _statists;
        /// <summary>
        /// The configured results parameter that gains one value per statistic shown on the results
        /// screen; callers of GetResultsOfStatistics get this same object.
        /// </summary>
        private ResultsParam resultsOfStatistics;

        #region Override Methods
        [HideInInspector]
        public override event ServiceReady OnServiceReady;
        [HideInInspector]
        public override event ServiceInitializationFailed OnServiceFailed;
        #endregion Override Methods
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second instance reports failure and returns, so it never becomes ready.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                    OnServiceFailed(this, (int)ErrorServiceCode.ServiceInstancedTwice, SEVERITY.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }
            resultsOfStatistics = configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_STATISTICS"));
            // Clearing first keeps values from an earlier exercise out of this one's results
            // screen.
            resultsOfStatistics.ClearValues();
            _statists = new Dictionary<int, Statist>();
            AddStatisticsByProduct();
            AddStatisticsByVehicle();
            bool initErrorHappenned = false;
            // Only subscription is guarded: a failure reports StasticsSubscriptionFailed and
            // leaves IsServiceReady false, while statistics already subscribed stay subscribed.
            try
            {
                SubscribeBus();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                    OnServiceFailed(this, (int) ErrorServiceCode.StasticsSubscriptionFailed, SEVERITY.ERROR, e.Message);
                initErrorHappenned = true;
            }

            if (!initErrorHappenned) {
                IsServiceReady = true;
                if (ObjectUtil.IsNotNull(OnServiceReady))
                    OnServiceReady(this);
            }
        }

        public void FinalizeInScene()
        {
            // Does nothing if initialization never built the dictionary or OnDestroy already
            // dropped it.
            if (ObjectUtil.IsNull(_statists))
                return;
            foreach (var item in _statists.Values)
            {
                item.OnDisable();
            }
        }

        void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(_statists))
            {
                _statists.Clear();
                _statists = null;
            }
        }

        public void OnExerciseEndInScene()
        {
            Debug.Log(logTag + " OnExerciseEndInScene: Starts");
            if (ObjectUtil.IsNotNull(context))
            {
                string xml = string.Empty;
                // Each statistic is finalized before it is read, so timers close their open span
                // now and end-of-exercise statistics fetch their value from the bus.
                foreach (var item in _statists.Values)
                {
                    item.OnFinalValue();
                    // The header is the key and the value uses invariant culture, matching the
                    // text written into the XML node.
                    context.CurrentExerciseStatistics.Add(item.Header, System.Convert.ToString(item.GetResponse(), System.Globalization.CultureInfo.InvariantCulture));
                    xml += item.BuildXmlNode();
                }
                // One element per statistic, concatenated with no enclosing root, e.g.
                // <A>3</A><B>1.5</B>.
                context.XmlStatistics = xml;
                Debug.Log(logTag + " OnExerciseEndInScene: Exercise Statistics obtained: \n" + xml);
            }
            // Readiness is dropped even when no context is wired, in which case nothing is
            // collected.
            IsServiceReady = false;
        }

        /// <summary>
        /// Returns the first end-of-exercise statistic whose header matches, or null; other
        /// statistic types are never returned even with a matching header.
        /// </summary>
        public Statist GetStaticInfo(string header)
        {
            Statist statist = null;
            foreach (var item in _statists.Values)
            {
                if (item is EndExerciseStatist  && ((EndExerciseStatist)item).Header.Equals(header))
                {
                    statist = item;
                    break;
                }
            }
            return statist;
        }

        #region Private Methods
        /// <summary>
        /// Every statistic gets the same bus; infraction counters ignore it and subscribe to the
        /// infraction service instead.
        /// </summary>
        private void SubscribeBus()
        {
            foreach (var item in _statists.Values)
            {
                item.SubscribeBus(busService);
            }
        }
        private void AddStatisticsByProduct()
        {
            // The filter asset is loaded from Resources by the product's configured path; a
            // missing asset or one of another type gives null and no product statistics.
            StatisticsFilter productStatisticsFilterGO = Resources.Load<ScriptableObject>(configuration.ProductModel.ProductStatisticsFilter)  as StatisticsFilter;
            if (!productStatisticsFilterGO)
            {
                Debug.Log(logTag + " Not found product statistics filter");
                return;
            }
            AddStatisticsByType(productStatisticsFilterGO.IdsToAdd);
        }
        private void AddStatisticsByType(List<StatisticId> statisticsToAdd)
        {
            foreach (var item in statisticsToAdd)
            {
                // Types outside these cases create no statistic but still reach the results-screen
                // step below.
                switch (item.StatistType)
                {
                    case StatisticId.StatisticsType.Counter:
                        _statists.Add(item.Id, new StatistCounter(item.Header, item.DataBusId));
                        break;
                    case StatisticId.StatisticsType.ActiveCounter:
                        _statists.Add(item.Id, new StatistActiveCounter(item.Header, item.DataBusId));
                        break;
                    case StatisticId.StatisticsType.InfractionCounter:
                        _statists.Add(item.Id, new StatistInfractionCounter(item.Header, item.InfractionId, infractionService));
                        break;
                    case StatisticId.StatisticsType.EndExercise:
                        _statists.Add(item.Id, new EndExerciseStatist(item.Header, item.DataBusId,item.LocutionKey));
                        break;
                    case StatisticId.StatisticsType.ActiveTimer:
                        _statists.Add(item.Id, new StatistActiveTimer(item.Header, item.DataBusId));
                        break;
                    case StatisticId.StatisticsType.ValueTimer:
                        // The value timer measures time while the bus value equals the entry's
                        // GearId.
                        _statists.Add(item.Id, new StatistValueTimer(item.Header, item.DataBusId, item.GearId));
                        break;
                    default:
                        break;
                }
                AddStatisticsAsResultsParamValue(item);
            }
        }
        private void AddStatisticsByVehicle()
        {
            StatisticsFilter productStatisticsFilterGO = vehicleService.StaticInfo.StatisticsFilter;
            if (!productStatisticsFilterGO)
            {
                Debug.Log(logTag + " Not found vehicle statistics filter");
                return;
            }
            // Vehicle entries whose Id the product filter already added are dropped, so the
            // product definition wins; the check runs before any add, so an Id repeated inside the
            // vehicle list still throws.
            AddStatisticsByType(productStatisticsFilterGO.IdsToAdd.FindAll(id => !_statists.ContainsKey(id.Id)));
        }
        public ResultsParam GetResultsOfStatistics()
        {
            return resultsOfStatistics;
        }
        private void AddStatisticsAsResultsParamValue(StatisticId statisticsId)
        {
            // Entries not flagged for the results screen get no parameter value, but their
            // statistic is still collected at exercise end.
            if (statisticsId.InResultsScreen)
            {
                // Only header and locution key are filled; the other text fields are empty and the
                // last argument repeats the key the parameter was found by.
                resultsOfStatistics.AddValue(statisticsId.Header, statisticsId.LocutionKey, string.Empty, string.Empty, string.Empty,
                    string.Empty, string.Empty, "RESULTS_STATISTICS");
            }
        }
        #endregion Private Methods
    }
}
