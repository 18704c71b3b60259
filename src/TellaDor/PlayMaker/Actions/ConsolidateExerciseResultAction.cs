/*
 * Builds an ExerciseResult asset each time the state is entered and finishes in the same call. It
 * gathers infractions, events and breakdowns from the event logger, statistics from the context
 * service, one goal per objective from the training manager services, and points from the driver
 * target service. The result is stored as the context variable "ExerciseResults" and also placed
 * in ResultObject. GetResultObjetives adds into the two counter fields as it runs, so they are
 * reset before the call and read after it.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using MojoSharp.Context;
using TellaDor.EventLog;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Exercise")]
    public class ConsolidateExerciseResultAction : FsmStateAction
    {
        [UIHint(UIHint.FsmObject)]
        public FsmObject ResultObject;

        [Inject] protected EventHistoryLogger EventLogger;
        [Inject] protected IContextService ContextService;
        [Inject] protected ILocalizationService LocalizationService;
        [Inject] protected IDriverTargetService DriverTargetService;
        [InjectOptional] protected ITrainingManagerSceneService TrainingManagerSceneService;
        [InjectOptional] protected ITrainingManagerGlobalService TrainingManagerGlobalService;


        int _requiredGoals;
        int _repetitionsOfGoals;

        public override void OnEnter()
        {
            base.OnEnter();

            var result = ScriptableObject.CreateInstance<ExerciseResult>();
            result.Infractions = EventLogger.infractionHistoryLog;
            result.Events = new List<EventHistory>();
            // Events holds the regular history first and the breakdown history after it, both in
            // one new list.
            result.Events.AddRange(EventLogger.eventHistoryLog);
            result.Events.AddRange(EventLogger.breakdownHistoryLog);
            result.Statistics = ContextService.CurrentExerciseStatistics;

            // The counters must be zeroed before GetResultObjetives adds to them; otherwise a
            // second entry into the state would carry over the previous totals.
            _requiredGoals = 0;
            _repetitionsOfGoals = 0;
            result.Goals = GetResultObjetives();
            result.RepetitionsOfGoals = _repetitionsOfGoals;
            result.RequiredGoals = _requiredGoals;

            // If the service is not ready, StartingPoints and EndPoints keep the values the new
            // instance starts with.
            if (DriverTargetService.IsServiceReady)
            {
                result.StartingPoints = DriverTargetService.MaxPoints;
                result.EndPoints = DriverTargetService.CurrentPoints;
            }

            ContextService.SetVariableValue("ExerciseResults", result);
            ResultObject.Value = result;

            Finish();
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no global service or it has no
        /// objectives; the counters then stay 0. Each objective key is resolved through the scene
        /// service. Example: two objectives with GoalValue 3 and 2 and CurrentValue 1 and 2 give
        /// RequiredGoals 5 and RepetitionsOfGoals 3.
        /// </summary>
        List<Goal> GetResultObjetives()
        {
            if (ObjectUtil.IsNull(TrainingManagerGlobalService) || TrainingManagerGlobalService.GetObjectives().Count == 0)
                return null;

            var goals = new List<Goal>();
            foreach (TMGoal objectiveKey in TrainingManagerGlobalService.GetObjectives())
            {
                var objective = TrainingManagerSceneService.GetObjective(objectiveKey);
                var goal = new Goal();
                goal.Name = LocalizationService.Get(objective.Name);
                goal.Required = objective.GoalValue.ToString();
                // Accomplishment is stored as the text "1" or "0", not as a bool.
                goal.Achieved = objective.Accomplished() ? "1" : "0";
                goal.GoalRepetitions = objective.CurrentValue.ToString();
                foreach (var goalTime in objective.GoalTimes)
                {
                    goal.GoalTimes.Add(new RepetitionsTimes() { Time = goalTime.Time, Type = goalTime.Type.ToString() });
                }
                goals.Add(goal);
                _requiredGoals += objective.GoalValue;
                _repetitionsOfGoals += objective.CurrentValue;
            }
            return goals;
        }
    }
}
