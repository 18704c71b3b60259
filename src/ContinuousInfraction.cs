/*
 * Holds an infraction flag set through SetInfraction and, once Init has run, polls it every frame
 * through a FilteredSignalEdge whose OnHigh event raises the infraction event.
 */
using UnityEngine;

public class ContinuousInfraction : InfractionFSM
{
    FilteredSignalEdge signalEdge;
    private bool isInfringing = false;
    public override bool IsInfringing() {return isInfringing;}

    public override void Init()
    {
        signalEdge = new FilteredSignalEdge(IsInfringing, 0.1f, 0.1f);
        signalEdge.OnHigh += HighFlankDetected;
        _initialized = true;
    }
    
    private void HighFlankDetected()
    {
        FireInfractionEvent();
    }

    public override void SetInfraction(bool isInfraction)
    {
        isInfringing = isInfraction;
    }

    void Update()
    {
        // signalEdge is null until Init creates it.
        if (! _initialized) return;
        signalEdge.Update();
    }
}
