/// <summary>
/// A goal of a Training Manager exercise: the objective's alias and how many times it must be
/// reached.
/// </summary>
public class TMGoal
{
    public string Alias;
    public int Repetitions;
}
