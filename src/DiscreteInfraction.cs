/*
 * Each true SetInfraction after Init fires the infraction event at once and holds IsInfringing
 * true until the next frame, when a coroutine clears it; false is ignored.
 */
using UnityEngine;
using System.Collections;

public class DiscreteInfraction : InfractionFSM
{
    private bool isInfringing = false;

    public override void SetInfraction(bool isInfraction)
    {
        if (_initialized && isInfraction) {
            isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(SetInfractionToFalse());
        }
    }

    public override bool IsInfringing()
    {
        return isInfringing;
    }

    public override void Init()
    {
        _initialized = true;
    }

    IEnumerator SetInfractionToFalse()
    {
        yield return null;
        isInfringing = false;
    }
    
}
