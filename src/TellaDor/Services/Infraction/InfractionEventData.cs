/*
 * Record of one raised infraction: id, category, count, locution key and time. Values are set only
 * through the full constructor and exposed through read-only properties.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    [Serializable]
    public class InfractionEventData
    {
        private InfractionId id;
        private Category category;
        private int count;

        private string locutionkey;

        private float time;

        /// <summary>
        /// Leaves every field at its default, including a null locution key.
        /// </summary>
        public InfractionEventData() { }

        public InfractionEventData(InfractionId id, Category category, int count, string locutionKey, float time)
        {
            this.id = id;
            this.category = category;
            this.count = count;
            this.locutionkey = locutionKey;
            this.time = time;
        }
        public override string ToString()
        {
            return $"InfractionId: {id}, Category: {category}, Count: {count}, LocutionKey: {locutionkey}, Time: {time}";
        }

        public InfractionId Id => id;
        public Category Category => category;
        public int Count => count;
        public string LocutionKey => locutionkey;
        public float Time => time;
    }
}
