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

    public void Update()
    {
        Update(_source());
    }

    public void Update(bool raw)
    {
        if (raw != RawSignal)
        {
            RawSignal = raw;
            _changedAt = Time.time;
        }
        if (RawSignal != _signal && Time.time - _changedAt >= (RawSignal ? _timeToHigh : _timeToLow))
        {
            _signal = RawSignal;
            if (_signal)
            {
                OnHigh?.Invoke();
            }
        }
    }
}
