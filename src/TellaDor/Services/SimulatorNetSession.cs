namespace TellaDor.Services
{
    /// <summary>
    /// A simulator's session as an instructor's station lists it: the simulator's serial number,
    /// its network address and port, its student, its status (a SimulatorStatus name) and its row.
    /// </summary>
    public class SimulatorNetSession
    {
        public string SerialNumber;
        public string Address;
        public int Port;
        public StudentInfo Student = new StudentInfo();
        public string Status;
        public int RowIndex;

        public class StudentInfo
        {
            public string Name;
        }
    }
}
