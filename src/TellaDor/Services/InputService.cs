/*
 * Wraps one Rewired player for direct button and axis queries and keeps subscriber lists for
 * presses and releases, stored as multicast delegates keyed by action id. Tick, run each frame by
 * Zenject as an ITickable, asks the player which subscribed actions went down or up this frame. It
 * then calls their delegates with a new InputEventData holding the id, the axis value and the
 * button state.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Reads the actions of the Rewired player named by "InputPlayerName" and calls the pressed
    /// and released subscribers of each action once a frame.
    /// </summary>
    public class InputService : IInputService, ITickable
    {
        [Inject(Id = "InputPlayerName")]
        private string _playerName;

        private Player _player;
        private readonly Dictionary<int, Action<InputEventData>> _pressed = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> _released = new Dictionary<int, Action<InputEventData>>();

        /// <summary>
        /// The player is looked up on first use, so the injected name must be set before any query
        /// or Tick. A null lookup is not kept and is tried again on the next access.
        /// </summary>
        private Player Player => _player ?? (_player = ReInput.players.GetPlayer(_playerName));

        /// <summary>
        /// The id of the named action, or -1 when Rewired has no such action.
        /// </summary>
        public string ServiceName => "InputService";

        /// <summary>
        /// Ready from the start: the player is looked up at its first read.
        /// </summary>
        public bool IsServiceReady => true;

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public int GetActionId(string action)
        {
            var found = ReInput.mapping.GetAction(action);
            return found != null ? found.id : -1;
        }

        public bool GetButton(int actionId) => Player.GetButton(actionId);

        /// <summary>
        /// The key's enum name is used as the Rewired action name, and an unknown name gives the id
        /// -1.
        /// </summary>
        public bool GetButtonDown(ButtonKey key) => GetButtonDown(GetActionId(key.ToString()));

        public bool GetButtonDown(int actionId) => Player.GetButtonDown(actionId);

        public float GetAxis(int actionId) => Player.GetAxis(actionId);

        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId) => Add(_pressed, actionId, callback);

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId) => Remove(_pressed, actionId, callback);

        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId) => Add(_released, actionId, callback);

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId) => Remove(_released, actionId, callback);

        public void Tick()
        {
            Raise(_pressed, Player.GetButtonDown);
            Raise(_released, Player.GetButtonUp);
        }

        private static void Add(Dictionary<int, Action<InputEventData>> subscribers, int actionId, Action<InputEventData> callback)
        {
            subscribers.TryGetValue(actionId, out var existing);
            // For a new id, TryGetValue leaves existing null, and null plus a delegate is that
            // delegate, so the first subscription needs no special case. Adding the same callback
            // twice makes it fire twice.
            subscribers[actionId] = existing + callback;
        }

        private static void Remove(Dictionary<int, Action<InputEventData>> subscribers, int actionId, Action<InputEventData> callback)
        {
            if (subscribers.TryGetValue(actionId, out var existing))
            {
                // Removing the last callback leaves a null entry instead of deleting the key, and
                // Raise skips such entries.
                subscribers[actionId] = existing - callback;
            }
        }

        private void Raise(Dictionary<int, Action<InputEventData>> subscribers, Func<int, bool> happened)
        {
            // The loop runs over a copy, so a callback can subscribe or unsubscribe during the
            // event without breaking the enumeration.
            foreach (var pair in new List<KeyValuePair<int, Action<InputEventData>>>(subscribers))
            {
                if (pair.Value != null && happened(pair.Key))
                {
                    pair.Value(new InputEventData(pair.Key, Player.GetAxis(pair.Key), Player.GetButton(pair.Key)));
                }
            }
        }
    }
}
