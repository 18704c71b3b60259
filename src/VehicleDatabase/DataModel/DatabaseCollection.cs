using System.Collections.Generic;
using System.Linq;
using VehicleBuilder;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The stored records of one kind.
    /// </summary>
    public class DatabaseCollection<T> : List<T> where T : ItemWithVariables, new()
    {
        /// <summary>
        /// The record with the id; a missing id is an error of the database.
        /// </summary>
        public T GetById(int id)
        {
            var item = Find(i => i.id == id);
            if (item == null)
            {
                throw new VehicleDatabaseException(string.Format("No {0} with id {1}", typeof(T).Name, id));
            }
            return item;
        }

        /// <summary>
        /// Adds a record with the next free id, named after its kind and id.
        /// </summary>
        public virtual T Create()
        {
            int id = Count == 0 ? 0 : this.Max(i => i.id) + 1;
            var item = new T { id = id, name = typeof(T).Name + id };
            Add(item);
            return item;
        }
    }
}
