// Stand-in for Rewired: tagged custom controllers with named elements (several may drive one action), and the player's controller maps (the custom controllers' and the keyboard and mouse maps of the input manager, by category and layout, enabled or not).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Custom,
        Keyboard,
        Mouse
    }

    /// <summary>
    /// A keyboard or mouse map of the input manager: its category and layout, and whether a
    /// player starts with it enabled.
    /// </summary>
    public class ControllerMapDefinition
    {
        public ControllerType controllerType;
        public string categoryName;
        public string layoutName;
        public bool enabled;
    }

    /// <summary>
    /// A custom controller of the input manager: its tag, and the element names that drive an
    /// action of another name. Every action is also an element under its own name.
    /// </summary>
    public class CustomControllerDefinition
    {
        public string tag;
        public Dictionary<string, string> elements = new Dictionary<string, string>();
    }

    public partial class InputManagerData
    {
        public List<CustomControllerDefinition> customControllers = new List<CustomControllerDefinition>();
        public List<ControllerMapDefinition> controllerMaps = new List<ControllerMapDefinition>();
    }

    public partial class CustomController
    {
        public int id;
        public string tag;

        private readonly Dictionary<string, float> _elementValues = new Dictionary<string, float>();

        /// <summary>
        /// Sets the named element; a name that drives no action is ignored. An action that several
        /// elements drive takes the value of the one farthest from 0.
        /// </summary>
        public void SetButtonValue(string name, bool value) => SetAxisValue(name, value ? 1f : 0f);

        public void SetAxisValue(string name, float value)
        {
            var definition = ReInput.Data.customControllers.Find(d => d.tag == tag);
            var action = ReInput.mapping.GetAction(ActionOf(definition, name));
            if (action != null)
            {
                _elementValues[name] = value;
                SetAxisValue(action.id, _elementValues.Where(e => ActionOf(definition, e.Key) == action.name).Select(e => e.Value)
                    .Aggregate((farthest, next) => Mathf.Abs(next) > Mathf.Abs(farthest) ? next : farthest));
            }
        }

        private static string ActionOf(CustomControllerDefinition definition, string element)
        {
            string action;
            return definition != null && definition.elements.TryGetValue(element, out action) ? action : element;
        }

        public void SetButtonValueById(int elementId, bool value) => SetButtonValue(elementId, value);
    }

    public partial class Player
    {
        public PlayerControllers controllers => new PlayerControllers(this);
    }

    public class PlayerControllers
    {
        public readonly PlayerMaps maps;

        public PlayerControllers(Player player)
        {
            maps = new PlayerMaps(player);
        }

        /// <summary>
        /// The custom controller with the tag, added the first time it is asked for; null when the
        /// input manager defines no such controller.
        /// </summary>
        public T GetControllerWithTag<T>(string tag) where T : CustomController
        {
            var controllers = ReInput.controllers.CustomControllers;
            var controller = controllers.FirstOrDefault(c => c.tag == tag);
            if (controller == null && ReInput.Data.customControllers.Exists(d => d.tag == tag))
            {
                controller = new CustomController { id = controllers.Count, tag = tag };
                controllers.Add(controller);
            }
            return controller as T;
        }
    }

    public class PlayerMaps
    {
        private readonly Player _player;

        public PlayerMaps(Player player)
        {
            _player = player;
        }

        public IEnumerable<ControllerMap> GetAllMaps(ControllerType type)
        {
            if (type != ControllerType.Custom)
            {
                return _player.State.maps.Where(m => m.controllerType == type);
            }
            return ReInput.controllers.CustomControllers.Select(c => new ControllerMap { controllerId = c.id });
        }

        public void SetMapsEnabled(bool state, string categoryName)
        {
            _player.State.maps.Where(m => m.categoryName == categoryName).ToList().ForEach(m => m.enabled = state);
        }

        public void SetAllMapsEnabled(bool state, ControllerType controllerType)
        {
            GetAllMaps(controllerType).ToList().ForEach(m => m.enabled = state);
        }
    }

    /// <summary>
    /// A controller's map: its element i drives the action whose id is i.
    /// </summary>
    public class ControllerMap
    {
        public int controllerId;
        public ControllerType controllerType;
        public string categoryName;
        public string layoutName;
        public bool enabled = true;

        public IEnumerable<ActionElementMap> ButtonMaps => ReInput.mapping.Actions.Select(a => new ActionElementMap { actionId = a.id, elementIdentifierId = a.id });
    }

    public class ActionElementMap
    {
        public int actionId;
        public int elementIdentifierId;
    }
}
