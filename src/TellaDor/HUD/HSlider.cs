/*
 * Slider that raises OnClick when the left mouse button is pressed on it and OnChangeValue when
 * that button is released. OnChangeValue therefore fires once per release rather than on each
 * value step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HSlider : Slider
    {
        public event Action OnClick;

        public event Action OnChangeValue;

        /// <summary>
        /// Neither override calls the Slider base handler, and presses of any other mouse button
        /// are ignored.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {        
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (OnClick != null)
            {
                OnClick();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (OnChangeValue != null)
            {
                OnChangeValue();
            }
        }
    }
}
