namespace TrainingManager
{
    /// <summary>
    /// One script of an exercise object: the file it is read from and the method it becomes.
    /// </summary>
    public class TMScript
    {
        public string FileName;
        public string MethodName;
        public string Folder;
    }
}
