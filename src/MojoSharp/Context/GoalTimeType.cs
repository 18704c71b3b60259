/*
 * Two-valued enumeration whose members are Increase and Decrease.
 */
namespace MojoSharp.Context
{
    public enum GoalTimeType
    {
        Increase,
        Decrease
    }
}
