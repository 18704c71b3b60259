// Stand-in for UnityEngine.EventSystems: the event system with its selection, the standalone input module's keys and left clicks, and the handlers it calls.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public UnityEngine.Vector3 worldPosition;
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public MoveDirection moveDir { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
        public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove((AxisEventData)d);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                if (component is T handler && component && (!(component is Behaviour b) || b.isActiveAndEnabled))
                {
                    functor(handler, eventData);
                    handled = true;
                }
            }
            return handled;
        }
    }

    /// <summary>
    /// Each frame, a left click clicks the control drawn under the mouse, Return submits to the
    /// selected object and the arrow keys move from it. Input
    /// does not reach an object under a canvas group that is not interactable or blocks no rays.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private bool _selecting;

        static EventSystem()
        {
            EngineLoop.Resetting += () => current = null;
        }

        public static EventSystem current { get; set; }

        /// <summary>
        /// The pointer is over a control of a world-space canvas drawn within 10 pixels of the mouse
        /// (the other controls take no pointer positions).
        /// </summary>
        public bool IsPointerOverGameObject() => PointedControl() != null;

        /// <summary>
        /// Unity raycasts every UI graphic set as a raycast target through the scene's raycasters,
        /// not only selectables near their position.
        /// </summary>
        private static GameObject PointedControl()
        {
            GameObject pointed = null;
            float nearest = 10f;
            foreach (Selectable control in FindObjectsOfType<Selectable>())
            {
                Vector2? point = UIRenderer.ScreenPoint(control.transform);
                if (point != null && !Blocked(control.gameObject) && Vector2.Distance(point.Value, Input.mousePosition) <= nearest)
                {
                    pointed = control.gameObject;
                    nearest = Vector2.Distance(point.Value, Input.mousePosition);
                }
            }
            return pointed;
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public static bool Blocked(GameObject target)
        {
            // Every canvas group up the hierarchy counts here; Unity stops at a group with
            // ignoreParentGroups set, which is not read.
            foreach (CanvasGroup group in target.GetComponentsInParent<CanvasGroup>())
            {
                if (!group.interactable || !group.blocksRaycasts)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (_selecting || selected == currentSelectedGameObject)
            {
                return;
            }
            _selecting = true;
            try
            {
                GameObject previous = currentSelectedGameObject;
                // The new object is stored before the old one hears OnDeselect, so a deselect
                // handler already reads the new selection, whereas Unity stores it between the two
                // calls; a select asked for during another is dropped silently, where Unity logs
                // an error.
                currentSelectedGameObject = selected;
                if (previous != null)
                {
                    ExecuteEvents.Execute(previous, new BaseEventData(this), ExecuteEvents.deselectHandler);
                }
                if (selected != null)
                {
                    ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.selectHandler);
                }
            }
            finally
            {
                _selecting = false;
            }
        }

        /// <summary>
        /// Stand-in for a mouse click: clicks the last active object of that name that input can
        /// reach and that takes the click, selecting it first when it is a selectable; with none,
        /// the first active control inside one of them that takes it (a part of the object).
        /// </summary>
        public bool Click(string objectName)
        {
            var targets = FindObjectsOfType<Transform>().Where(t => t.name == objectName && !Blocked(t.gameObject)).Reverse().ToList();
            if (targets.Count == 0)
            {
                Debug.Log("[Input] no clickable object named " + objectName);
                return false;
            }
            return targets.Any(t => Click(t.gameObject)) || targets.Any(t => t.GetComponentsInChildren<Selectable>().Any(part => part.gameObject != t.gameObject && Click(part.gameObject)));
        }

        private bool Click(GameObject target)
        {
            if (target.GetComponent<Selectable>() != null)
            {
                SetSelectedGameObject(target);
            }
            return ExecuteEvents.Execute(target, new PointerEventData(this), ExecuteEvents.pointerClickHandler);
        }

        private void OnEnable()
        {
            current = this;
        }

        private void Update()
        {
            // The click fires on the press of the mouse button; Unity's pointer click comes on
            // release over the object pressed.
            GameObject pointed = current == this && Input.GetMouseButtonDown(0) ? PointedControl() : null;
            if (pointed != null)
            {
                Click(pointed);
            }
            GameObject selected = currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy || Blocked(selected))
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.submitHandler);
                return;
            }
            // Only the press of Return and of the arrow keys counts, one event a press; Unity's
            // standalone input module reads the Submit, Horizontal and Vertical axes and repeats a
            // held move.
            KeyCode[] keys = { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow };
            int index = Array.FindIndex(keys, Input.GetKeyDown);
            if (index >= 0)
            {
                ExecuteEvents.Execute(selected, new AxisEventData(this) { moveDir = (MoveDirection)index }, ExecuteEvents.moveHandler);
            }
        }
    }
}
