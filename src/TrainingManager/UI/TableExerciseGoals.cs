using UnityEngine.Events;

namespace TrainingManager.UI
{
    /// <summary>
    /// The table of the exercise's goals, each with how many times it must be reached; the goal
    /// selected in it is configured in its goal configuration row, whose repetitions it reports.
    /// </summary>
    public class TableExerciseGoals : ListViewGoals
    {
        public GoalConfController GoalConf;

        public UnityEvent<string> OnRepetitionsChanged = new UnityEvent<string>();

        private void Awake()
        {
            OnSelect.AddListener((index, item) => Configure(DataSource[index]));
            GoalConf.IncreaseButton.onClick.AddListener(ReportRepetitions);
            GoalConf.DecreaseButton.onClick.AddListener(ReportRepetitions);
        }

        private void Configure(TMGoal goal)
        {
            GoalConf.Title.text = goal.Text;
            GoalConf.InternVariable.text = goal.Alias;
            GoalConf.Repetitions.text = goal.Repetitions.ToString();
            GoalConf.gameObject.SetActive(true);
        }

        private void ReportRepetitions()
        {
            OnRepetitionsChanged.Invoke(GoalConf.Repetitions.text);
        }

        protected override string ItemText(TMGoal item)
        {
            return item.Alias + " x" + item.Repetitions;
        }
    }
}
