/*
 * Clickable HUD widget that forwards pointer clicks to the OnClickButton event and holds no data
 * of its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    public class HEventButton : HWidget, IPointerClickHandler
    {
        public event Action OnClickButton;

        public override void ApplyData(object data)
        {
           // Not Implemented
        }

        public override void RefreshData(object data)
        {
            // Not Implemented
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The null check skips the call when nothing is subscribed. The log line below runs on
            // every click either way.
            if (OnClickButton != null)
            {
                OnClickButton();
            }
            Debug.Log("Click HEventButton");
        }
    }
}
