/*
 * Asset holding a StatisticId list; Unity's editor Reset callback refills IdsToAdd from the
 * reflection helper over StatisticId's static fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Statistics
{
    public class StatisticsFilter : ScriptableObject
    {
        private void Reset()
        {
            IdsToAdd = ReflectionUtils.GetAllPublicStaticFieldsInType<StatisticId>();
        }
        public List<StatisticId> IdsToAdd = new List<StatisticId>();
    }
}
