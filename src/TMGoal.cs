/// <summary>
/// A goal of a Training Manager exercise.
/// </summary>
public class TMGoal
{
}
