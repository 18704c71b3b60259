/*
 * Wraps the input service so that selected axes act as dials: for an axis id listed in dialDict,
 * GetAxis integrates the raw axis over frame time into a value clamped to that dial's range, while
 * every other axis passes through unchanged.
 */
using TellaDor.Services;
using UnityEngine;

public class DialFilter : InputServiceDecorator
{
    private class DialSignal
    {
        public float value;
        readonly float min;
        readonly float max;
        readonly float speed;

        public DialSignal(float value, float min, float max, float speed)
        {
            this.value = value;
            this.min = min;
            this.max = max;
            this.speed = speed;
        }

        public float Update(float delta)
        {
            // E.g. value 0.9, axis 1 over a 0.2 s frame, speed 1: 0.9 + 0.2 = 1.1, clamped to 1.
            value = Mathf.Clamp(value + delta * speed, min, max);
            return value;
        }
    }

    System.Collections.Generic.Dictionary<int, DialSignal> dialDict; 

    public override void Initialize()
    {
        InitDictionary();
        base.Initialize();
    }


    private void InitDictionary()
    {
        // Each entry gives start value, min, max and speed; this dial starts at 0 within [0, 1].
        dialDict = new System.Collections.Generic.Dictionary<int, DialSignal>
        {
            {
                278,
                new DialSignal(0, 0, 1, 1)
            }
        };
    }

    public override float GetAxis(int actionAxisId)
    {
        var currValue = base.GetAxis(actionAxisId);

        if (dialDict.ContainsKey(actionAxisId))
        {
            return dialDict[actionAxisId].Update(currValue * Time.deltaTime);
        }

        return currValue;
    }

    public override void Dispose()
    {
        dialDict.Clear();
        dialDict = null;
    }
}
