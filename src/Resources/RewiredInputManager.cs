using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// The Rewired input manager's data: the player and the actions the program reads.
/// </summary>
[ResourceAsset(ReInput.InputManagerResource)]
public class RewiredInputManager : IResourceBuilder
{
    public const string PlayerName = "Player0";

    private static readonly string[] Actions =
    {
        "Steer", "Throttle", "Brake", "Clutch", "GearUp", "GearDown", "Ignition"
    };

    public Object Build()
    {
        var data = ScriptableObject.CreateInstance<InputManagerData>();
        data.players.Add(PlayerName);
        for (int i = 0; i < Actions.Length; i++)
        {
            data.actions.Add(new InputAction { id = i, name = Actions[i] });
        }
        return data;
    }
}
