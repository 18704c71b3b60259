/*
 * Turns Rewired controller maps on or off for every player, either by controller type, by keyboard
 * layout or by map category. It also tells whether a named player exists and is playing.
 */
using System.Linq;
using Rewired;
using UnityEngine;

namespace TellaDor.Services
{
    public class InputMapService : IInputMapService
    {
        public void SetKeyboardMapEnabled(bool enabled)
        {
            ReInput.players.Players.ToList().ForEach(p => p.controllers.maps.SetAllMapsEnabled(enabled, ControllerType.Keyboard));
        }

        public void SetMouseMapEnabled(bool enabled)
        {
            ReInput.players.Players.ToList().ForEach(p => p.controllers.maps.SetAllMapsEnabled(enabled, ControllerType.Mouse));
        }

        public bool IsPlayerEnabled(string playerName)
        {
            Player player = ReInput.players.GetPlayer(playerName);
            // A null or destroyed player gives false before isPlaying is read.
            return ObjectUtil.IsNotNull(player) && player.isPlaying;
        }

        public void SetLayoutEnabled(string layoutName)
        {
            // Only players that are playing are changed. Among their keyboard maps, those whose
            // layout name matches are enabled and every other one is disabled, so only the named
            // layout stays active.
            foreach (Player player in ReInput.players.Players.Where(p => p.isPlaying))
            {
                foreach (ControllerMap map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
                {
                    map.enabled = map.layoutName == layoutName;
                }
            }
            Debug.Log("InputMapService: keyboard layout " + layoutName);
        }

        public void SetMapEnabled(string categoryName, bool enabled)
        {
            ReInput.players.Players.ToList().ForEach(p => p.controllers.maps.SetMapsEnabled(enabled, categoryName));
        }
    }
}
