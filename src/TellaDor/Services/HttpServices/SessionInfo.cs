namespace TellaDor.Services.HttpServices
{
    /// <summary>
    /// A recorded session as a simulator lists its replays: its id, when it was recorded, the
    /// student, the scenery and vehicle (menu values, "-" when unset) and its row in the list.
    /// </summary>
    public class SessionInfo
    {
        public string SessionId;
        public string Date;
        public string Hour;
        public string StudentName;
        public string Scenery = "-";
        public string Vehicle = "-";
        public int RowIndex;
    }
}
