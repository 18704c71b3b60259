using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor
{
    /// <summary>
    /// Times the exercise from InitializeExercise to FinalizeExercise; with an "EXERCISE_TIME"
    /// parameter (seconds) the exercise completes when that time is up, without one it is infinite.
    /// </summary>
    public class SMKTimeManager : ITickable
    {
        public const string ExerciseTimeParam = "EXERCISE_TIME";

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
            _duration = IsInfinite ? 0 : float.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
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
