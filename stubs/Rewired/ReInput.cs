// Stand-in for Rewired: players (playing or not, with their maps), actions by id and name, a custom controller holding button and axis values, and the input source update raised once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        /// <summary>
        /// The resource holding the input manager's players and actions.
        /// </summary>
        public const string InputManagerResource = "Rewired Input Manager";

        public static event Action InputSourceUpdateEvent;

        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly MappingHelper mapping = new MappingHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();

        internal static InputManagerData Data
        {
            get
            {
                if (s_data == null)
                {
                    s_data = Resources.Load<InputManagerData>(InputManagerResource) ?? ScriptableObject.CreateInstance<InputManagerData>();
                }
                return s_data;
            }
        }

        private static InputManagerData s_data;

        static ReInput()
        {
            EngineLoop.Resetting += Reset;
            EngineLoop.FrameStarted += Update;
        }

        internal static readonly Dictionary<int, PlayerState> PlayerStates = new Dictionary<int, PlayerState>();

        private static void Reset()
        {
            s_data = null;
            PlayerStates.Clear();
            InputSourceUpdateEvent = null;
            controllers.Reset();
            EngineLoop.FrameStarted += Update;
        }

        private static void Update()
        {
            InputSourceUpdateEvent?.Invoke();
            controllers.Update();
        }
    }

    public class InputAction
    {
        public int id;
        public string name;
    }

    /// <summary>
    /// The input manager's data: player names and actions.
    /// </summary>
    public partial class InputManagerData : ScriptableObject
    {
        public List<string> players = new List<string>();
        public List<InputAction> actions = new List<InputAction>();
    }

    public class MappingHelper
    {
        public IList<InputAction> Actions => ReInput.Data.actions;

        public InputAction GetAction(string name) => ReInput.Data.actions.Find(a => a.name == name);
    }

    public class PlayerHelper
    {
        public Player GetPlayer(string name)
        {
            int id = ReInput.Data.players.IndexOf(name);
            // Each call builds a new Player for the name's index, so two calls give different
            // objects that share state through PlayerStates by id; Rewired hands back the same
            // Player object every time.
            return id < 0 ? null : new Player(id);
        }

        public IList<Player> Players => ReInput.Data.players.Select(GetPlayer).ToList();
    }

    /// <summary>
    /// What a player keeps between calls: whether it is playing, and its keyboard and mouse maps.
    /// </summary>
    internal class PlayerState
    {
        public bool isPlaying = true;
        public List<ControllerMap> maps = ReInput.Data.controllerMaps.Select(d => new ControllerMap
        {
            controllerType = d.controllerType, categoryName = d.categoryName, layoutName = d.layoutName, enabled = d.enabled
        }).ToList();
    }

    /// <summary>
    /// A controller whose values the program sets; element i drives the action whose id is i.
    /// The players read the values as they were at the start of the frame.
    /// </summary>
    public partial class CustomController
    {
        private readonly Dictionary<int, float> current = new Dictionary<int, float>();
        internal Dictionary<int, float> frame = new Dictionary<int, float>();
        internal Dictionary<int, float> previous = new Dictionary<int, float>();

        public void SetButtonValue(int index, bool value) => current[index] = value ? 1f : 0f;

        public void SetAxisValue(int index, float value) => current[index] = value;

        internal static float Get(Dictionary<int, float> values, int index) => values.TryGetValue(index, out float v) ? v : 0f;

        internal void Update()
        {
            previous = frame;
            frame = new Dictionary<int, float>(current);
        }
    }

    public class ControllerHelper
    {
        private readonly List<CustomController> _custom = new List<CustomController> { new CustomController() };

        public IList<CustomController> CustomControllers => _custom;

        internal void Reset()
        {
            _custom.Clear();
            _custom.Add(new CustomController());
        }

        internal void Update() => _custom.ForEach(c => c.Update());
    }

    public partial class Player
    {
        public readonly int id;

        public Player(int id)
        {
            this.id = id;
        }

        internal PlayerState State
        {
            get
            {
                if (!ReInput.PlayerStates.TryGetValue(id, out PlayerState state))
                {
                    ReInput.PlayerStates[id] = state = new PlayerState();
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get => State.isPlaying;
            set => State.isPlaying = value;
        }

        public float GetAxis(int actionId) => Value(actionId, false);

        public bool GetButton(int actionId) => Value(actionId, false) != 0f;

        public bool GetButtonDown(int actionId) => GetButton(actionId) && Value(actionId, true) == 0f;

        public bool GetButtonUp(int actionId) => !GetButton(actionId) && Value(actionId, true) != 0f;

        /// <summary>
        /// Only custom controllers are read, element i standing for action i, and the value of
        /// largest magnitude wins (0.3 then -0.8 gives -0.8); Rewired reads every controller
        /// through its maps, while keyboard, mouse and joysticks give nothing here.
        /// </summary>
        private static float Value(int actionId, bool previous)
        {
            float value = 0f;
            foreach (CustomController c in ReInput.controllers.CustomControllers)
            {
                float v = CustomController.Get(previous ? c.previous : c.frame, actionId);
                value = Mathf.Abs(v) > Mathf.Abs(value) ? v : value;
            }
            return value;
        }
    }
}
