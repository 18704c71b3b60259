/*
 * Pairs a fixed DataBusKey with a value that can be replaced later.
 */
namespace TellaDor
{
    public class DataBusObject
    {
        public DataBusObject(DataBusKey id, object value)
        {
            Id = id;
            Value = value;
        }

        public DataBusKey Id { get; private set; }

        public object Value { get; set; }
    }
}
