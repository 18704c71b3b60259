namespace TellaDor.Services.Network.Messages
{
    /// <summary>
    /// An infraction as the network carries it: its id, its category and the locution shown.
    /// </summary>
    public class InfractionNetData
    {
        public int infractionId;
        public int categoryId;
        public string locution;
    }
}
