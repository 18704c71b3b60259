namespace TrainingManager
{
    /// <summary>
    /// The kinds of file the editor's file list opens.
    /// </summary>
    public enum MediaType
    {
        Exercise,
        Image
    }
}
