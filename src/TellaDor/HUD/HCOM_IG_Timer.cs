/*
 * Counts down the exercise's remaining time as mm:ss, rewriting the text once per real-time second
 * from a coroutine that stops when the remaining time drops below zero, the exercise completes or
 * the component is hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using Zenject;
using TellaDor.Services;
using TMPro;
namespace TellaDor.HUD
{
    public class HCOM_IG_Timer : AbstractHComponent
    {
        protected HDES_IG_Timer TimerDescriptor;
        protected float ExerciseTime;

        [Inject]
        IContextService _contextService;

        [Inject]
        protected SMKTimeManager SmkTimeManager;

        /// <summary>
        /// Cached and reused by every tick; real-time waits ignore Time.timeScale.
        /// </summary>
        private WaitForSecondsRealtime _waitForSecRT;
        /// <summary>
        /// float.Parse of the SESSION_TIME parameter throws on non-numeric text and follows the
        /// current culture.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _waitForSecRT = new WaitForSecondsRealtime(1);
            base.InitializeComponent(screen, descriptor);
            ParseDescriptor(descriptor);
            ExerciseTime = float.Parse(_contextService.OriginalExerciseParameteres["SESSION_TIME"]);
        }

        public override void ShowComponent(object screenData)
        {
            if (ObjectUtil.IsNotNull(SmkTimeManager))
            {
                // Infinite mode returns without starting the coroutine or subscribing to
                // completion.
                if (SmkTimeManager.IsInfinite)
                {
                    UpdateShowTime();
                    return;
                }
                SmkTimeManager.OnExerciseCompleted += OnExerciseCompleted;
                StartCoroutine(UpdateShowTime());
            }
        }

        public override void HideComponent()
        {
            base.HideComponent();
            if (!SmkTimeManager.IsInfinite)
                StopAllCoroutines();
        }

        private void OnExerciseCompleted()
        {
            StopAllCoroutines();
        }

        IEnumerator UpdateShowTime()
        {
            // Nothing is shown if the remaining time is exactly zero at the start; otherwise each
            // pass writes the clamped time, waits a second and loops while the time is not
            // negative.
            if (SmkTimeManager.GetRemainingTime() != 0)
            {
                do
                {
                    SetShowTime((SmkTimeManager.GetRemainingTime() < 0) ? 0 : SmkTimeManager.GetRemainingTime());
                    yield return _waitForSecRT;
                } while (SmkTimeManager.GetRemainingTime() >= 0);
            }
        }

        protected virtual void SetShowTime(float showTime)
        {
            if (showTime < 0)
            {
                showTime = 0;
            }
            // Only the minutes component is formatted, so 3700 s shows 01:40, and fractions are
            // dropped, so 59.9 s shows 00:59.
            string timeString = TimeSpan.FromSeconds(showTime).ToString("mm\\:ss");
            TimerDescriptor.TimerText.text = "<mspace=0.35em>" + timeString + "</mspace>";
        }

        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(SmkTimeManager))
            {
                SmkTimeManager.OnExerciseCompleted -= OnExerciseCompleted;
            }
        }

        protected virtual void ParseDescriptor(IHComponentDescriptor descriptor)
        {
            TimerDescriptor = (HDES_IG_Timer)descriptor;
        }
    }
}
