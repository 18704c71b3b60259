using System;
using UnityEngine;

/// <summary>
/// Debounces a boolean signal: it turns high after the raw signal has stayed true for timeToHigh
/// seconds and low after it has stayed false for timeToLow seconds, raising OnHigh when it turns
/// high. The raw signal is either pushed with Update(bool) or polled from a source with Update().
/// </summary>
public class FilteredSignalEdge
{
    private readonly Func<bool> _source;
    private readonly float _timeToHigh;
    private readonly float _timeToLow;
    private float _changedAt;

    public event Action OnHigh;

    public bool RawSignal { get; private set; }

    /// <summary>
    /// True only after the update that turned the signal high.
    /// </summary>
    public bool HighPulse { get; private set; }
    private bool _signal;

    public FilteredSignalEdge() : this(0f, 0f)
    {
    }

    public FilteredSignalEdge(float timeToHigh, float timeToLow) : this(null, timeToHigh, timeToLow)
    {
    }

    public FilteredSignalEdge(Func<bool> source, float timeToHigh, float timeToLow)
    {
        _source = source;
        _timeToHigh = timeToHigh;
        _timeToLow = timeToLow;
    }

    /// <summary>
    /// Back to low, as if the raw signal had just turned false.
    /// </summary>
    public void Reset()
    {
        RawSignal = _signal = HighPulse = false;
        _changedAt = Time.time;
    }

    public void Update()
    {
        Update(_source());
    }

    public void Update(bool raw)
    {
        HighPulse = false;
        if (raw != RawSignal)
        {
            RawSignal = raw;
            _changedAt = Time.time;
        }
        if (RawSignal != _signal && Time.time - _changedAt >= (RawSignal ? _timeToHigh : _timeToLow))
        {
            _signal = RawSignal;
            HighPulse = _signal;
            if (_signal)
            {
                OnHigh?.Invoke();
            }
        }
    }
}
