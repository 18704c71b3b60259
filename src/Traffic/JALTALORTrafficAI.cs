using UnityEngine;

/// <summary>
/// Traffic car driver: keeps a lateral offset on its lane, can be jammed, and gives way to a
/// police or emergency siren.
/// </summary>
public class JALTALORTrafficAI : TSTrafficAI
{
    public float offset;
    public bool jammed;

    public void Initialize()
    {
        fullStop = false;
        players.Clear();
        brakeSpeeds.Clear();
    }

    /// <summary>
    /// A jammed car moves aside by its offset and stops to let the emergency vehicle through.
    /// </summary>
    public void SetPoliceEmergency()
    {
        transform.position += transform.right * offset;
        fullStop = true;
    }
}
