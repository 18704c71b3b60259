/*
 * Steps a wiper status through 0 to speedSteps on each press of the Wipers input action, wrapping
 * back to 0. It raises OnPlayWiper with this object's Animator on reaching 1 and OnStopWiper on
 * returning to 0. Start subscribes and OnDestroy unsubscribes with the same stored action id.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Wipers whose speed steps up at each press of the wiper control, back to stopped after the fastest.
/// </summary>
public class VehicleWiperManager : MonoBehaviour, IVehicleWiperManager
{
    public int speedSteps = 3;

    [Inject] private IInputService _input;

    private int _action;
    private int _status;

    private void Start()
    {
        _action = _input.GetActionId("Wipers");
        _input.SubscribeButtonPressed(OnWiperPressed, _action);
    }

    private void OnDestroy()
    {
        _input.UnsubscribeButtonPressed(OnWiperPressed, _action);
    }

    public event System.Action<Animator> OnPlayWiper;

    public event System.Action OnStopWiper;

    private void OnWiperPressed(InputEventData data)
    {
        // With speedSteps 3, presses give 1, 2, 3, then 0. The middle speeds raise no event.
        _status = (_status + 1) % (speedSteps + 1);
        if (_status == 1)
        {
            OnPlayWiper?.Invoke(GetComponent<Animator>());
        }
        else if (_status == 0)
        {
            OnStopWiper?.Invoke();
        }
    }

    public int GetWiperStatus()
    {
        return _status;
    }
}
