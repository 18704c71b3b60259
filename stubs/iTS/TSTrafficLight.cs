// Stand-in for iTS: a traffic light whose state the lanes behind it obey.
using UnityEngine;

public class TSTrafficLight : MonoBehaviour
{
    public enum LightType
    {
        Green,
        Yellow,
        Red
    }

    public LightType state = LightType.Green;
    public LightType initialState = LightType.Green;

    public void Initialize()
    {
        state = initialState;
    }

    public void SetState(LightType lightType)
    {
        state = lightType;
    }
}
