/*
 * Lists the training objectives in a fixed set of goal slots, each with a localized name and a
 * current-versus-target value, and shows or hides the whole panel when the global service's
 * display flag changes. InitializeComponent destroys the component when there are no objectives.
 * ShowComponent fills the slots and stores the goal list, and Update does nothing until that list
 * is set.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.HUD
{
    public class HCOM_IG_GoalsPanel : AbstractHComponent
    {
        [Inject] private ITrainingManagerSceneService _tmSceneService;
        [Inject] private ITrainingManagerGlobalService _tmGlobalService;
        [Inject] private ILocalizationService _localizationService;

        private HDES_IG_GoalsPanel _descriptor;

        private List<TMGoal> _tmGoals;

        /// <summary>
        /// Holds the display flag last applied to the panel, so ShowPanel calls SetActive only when
        /// the flag changes.
        /// </summary>
        private bool _currentDisplayObjectives;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor desc)
        {
            base.InitializeComponent(screen, desc);

            _descriptor = (HDES_IG_GoalsPanel)desc;

            if (_tmGlobalService.GetObjectives().Count == 0)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }

        public override void ShowComponent(object screenData)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            _currentDisplayObjectives = _tmGlobalService.GetDisplayObjectives();

            _tmGoals = _tmGlobalService.GetObjectives();
            // Slots past the number of goals are switched off: with 2 goals, only slots 0 and 1
            // stay visible.
            for (int i = 0; i < HDES_IG_GoalsPanel.MaxObjectives; i++)
            {
                if (_tmGoals == null || _tmGoals.Count <= i)
                {
                    _descriptor.goals[i].SetActive(false);
                }
                else
                {
                    _descriptor.goals[i].SetGoalName(_localizationService.Get(_tmGoals[i].Alias));
                    UpdateGoalValue(i);
                }
            }
        }

        void Update()
        {
            if (_tmGoals == null)
            {
                return;
            }
            // Values are refreshed only while objectives are displayed, but the visibility check
            // still runs every frame.
            if (_tmGlobalService.GetDisplayObjectives())
            {
                UpdateGoalsValue();
            }
            ShowPanel();
        }

        private void ShowPanel()
        {
            if (_currentDisplayObjectives != _tmGlobalService.GetDisplayObjectives())
            {
                _currentDisplayObjectives = _tmGlobalService.GetDisplayObjectives();
                _descriptor.panel.SetActive(_currentDisplayObjectives);
            }
        }

        private void UpdateGoalsValue()
        {
            for (int i = 0; i < _tmGoals.Count; i++)
            {
                UpdateGoalValue(i);
            }
        }

        private void UpdateGoalValue(int index)
        {
            // The goal from the global list is mapped to the scene's live objective, which carries
            // the current and target values.
            var objective = _tmSceneService.GetObjective(_tmGoals[index]);
            _descriptor.goals[index].SetGoalValue(objective.CurrentValue, objective.GoalValue);
        }
    }
}
