/*
 * Base for HUD buttons that routes Unity UI input into two hooks. A pointer click and a submit
 * (such as a keyboard or gamepad confirm) both call the abstract ProcessOnClick, and gaining
 * selection calls the virtual ProcessOnSelect. Subclasses supply the click behaviour and can use
 * the cached Button, the injected event hub and the title label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;
using TellaDor.ZMS;
using TellaDor.Services.RemoteFile;

namespace TellaDor.HUD
{
    public abstract class HButton : HWidget, ISubmitHandler, IMoveHandler, ISelectHandler, IPointerClickHandler
    {
        [Inject]
        protected IEventHUB eventHUB;

        public Text ButtonTitle;
        protected Button _ButtonComponent;
        protected ScrollRect _ScrollView;

        public abstract void ProcessOnClick();

        /// <summary>
        /// Caches the sibling Button. Unity's GetComponent returns null when the object has no
        /// Button.
        /// </summary>
        private void Awake()
        {
            _ButtonComponent = GetComponent<Button>();
        }

        private void onClick()
        {
            ProcessOnClick();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ProcessOnClick();
        }

        /// <summary>
        /// Setting this object as the EventSystem selection sends it a select event, which reaches
        /// ProcessOnSelect through OnSelect.
        /// </summary>
        void OnHover(bool active)
        {
            if (active)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void ProcessOnSelect()
        {
        }

        protected virtual void OnNavigate(KeyCode key)
        {

        }

        public void OnSubmit(BaseEventData eventData)
        {
            ProcessOnClick();
        }

        public virtual void OnMove(AxisEventData eventData)
        {

        }

        public void OnSelect(BaseEventData eventData)
        {
            ProcessOnSelect();
        }
    }
}
