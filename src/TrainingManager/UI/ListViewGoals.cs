using UIWidgets;

namespace TrainingManager.UI
{
    /// <summary>
    /// A list of goals by their alias.
    /// </summary>
    public class ListViewGoals : ListViewCustom<TMGoal>
    {
        protected override string ItemText(TMGoal item)
        {
            return item.Alias;
        }
    }
}
