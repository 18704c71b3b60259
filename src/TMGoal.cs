/// <summary>
/// A goal of a Training Manager exercise: the objective's alias and how many times it must be
/// reached.
/// </summary>
public class TMGoal
{
    public string Alias;
    public int Repetitions;

    /// <summary>
    /// The goal's text in the language shown.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string Text;
}
