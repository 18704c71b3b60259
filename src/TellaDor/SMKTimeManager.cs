using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor
{
    /// <summary>
    /// Times the exercise from InitializeExercise to FinalizeExercise; with an "SESSION_TIME"
    /// parameter (seconds) the exercise completes when that time is up, without one it is infinite.
    /// </summary>
    public class SMKTimeManager : ITickable
    {
        public const string ExerciseTimeParam = "SESSION_TIME";

        [Inject]
        private IContextService _context;

        private float _startTime;
        private float _duration;
        private bool _running;

        public event Action OnExerciseCompleted;

        public bool IsInfinite { get; private set; } = true;

        public void InitializeExercise()
        {
            string time;
            IsInfinite = !_context.ModifiedExerciseParameteres.TryGetValue(ExerciseTimeParam, out time);
            _duration = IsInfinite ? 0 : float.Parse(time);
            _startTime = Time.time;
            _running = true;
        }

        public void FinalizeExercise()
        {
            _running = false;
        }

        /// <summary>
        /// Seconds left; below zero once the time is up.
        /// </summary>
        public float GetRemainingTime()
        {
            return _duration - (Time.time - _startTime);
        }

        /// <summary>
        /// The exercise time so far as minutes and seconds, for example "02:05".
        /// </summary>
        public string GetFormattedCurrentTime()
        {
            int seconds = (int)(Time.time - _startTime);
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        public void Tick()
        {
            if (_running && !IsInfinite && GetRemainingTime() <= 0)
            {
                _running = false;
                Debug.Log("Exercise time is up");
                OnExerciseCompleted?.Invoke();
            }
        }
    }
}
