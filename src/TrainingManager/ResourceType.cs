namespace TrainingManager
{
    /// <summary>
    /// The kinds of file an exercise keeps in its folder.
    /// </summary>
    public enum ResourceType
    {
        Image,
        Video
    }
}
