using System;
using System.Globalization;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Times the exercise: the session lasts SESSION_TIME seconds of the exercise parameters (none or
/// zero is an infinite session) from InitializeExercise, and the exercise is completed once it
/// runs out.
/// </summary>
public class SMKTimeManager : ITickable
{
    [Inject]
    private IContextService _contextService;

    private float _sessionTime;
    private float _startTime;
    private float _elapsed;
    private bool _running;

    public event Action OnExerciseCompleted;

    public bool IsInfinite
    {
        get { return _sessionTime <= 0; }
    }

    public void InitializeExercise()
    {
        string sessionTime;
        _sessionTime = _contextService.OriginalExerciseParameteres.TryGetValue("SESSION_TIME", out sessionTime) ? float.Parse(sessionTime, CultureInfo.InvariantCulture) : 0;
        _startTime = Time.time;
        _elapsed = 0;
        _running = true;
    }

    public void FinalizeExercise()
    {
        _running = false;
    }

    public float GetRemainingTime()
    {
        return _sessionTime - _elapsed;
    }

    public void Tick()
    {
        if (!_running)
        {
            return;
        }
        _elapsed = Time.time - _startTime;
        if (!IsInfinite && GetRemainingTime() <= 0)
        {
            _running = false;
            OnExerciseCompleted?.Invoke();
        }
    }
}
