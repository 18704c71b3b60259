/*
 * Abstract selector widget: a label shows the current value between left and right arrow buttons.
 * The widget's own click does nothing, so only the arrows change the value. It also provides a
 * static helper that skins any Button with sprite-swap states from an atlas, chosen by the
 * button's position in a group.
 */
using System.Linq;
using Sirenix.OdinInspector;
using TellaDor.Util;
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace TellaDor.HUD
{
    /// <summary>
    /// A widget for selecting from various values for any characteristic.
    /// </summary>
    public abstract class HSelectionButton : HButton
    {
        /// <summary>
        /// Button to decrement the selected value.
        /// </summary>
        public Button LeftArrowButton;

        /// <summary>
        /// Label that shows the selected value.
        /// </summary>
        public Text SelectionValueLabel;

        /// <summary>
        /// Button to increment the selected value.
        /// </summary>
        public Button RightArrowButton;

        /// <summary>
        /// Overrides HButton so a click or submit on the widget itself is ignored.
        /// </summary>
        public override void ProcessOnClick()
        {
            // Do nothing. This button can not be activated, only its arrow buttons can
        }

		/// <summary>
		/// Always switches the button to sprite-swap transitions, even when atlas is null; in that
		/// case the button's sprites are left as they were.
		/// </summary>
		public static void ChangeSprite(Button button, BUTTON_POSITION_SPRITE buttonPosition, SpriteAtlas atlas)
		{
            button.transition = Selectable.Transition.SpriteSwap;

            // Each case sets the normal, highlighted and pressed sprites from one family: ALONE
            // uses the GP_Beveled sprites, FIRST the GP_Top sprites, LAST the GP_Botton sprites,
            // and any other value the GP_Center sprites. A FIRST button, for example, shows
            // GP_TopNormal at rest, GP_TopHover when highlighted and GP_TopPressed when pressed.
            switch (buttonPosition)
            {
                case BUTTON_POSITION_SPRITE.ALONE:
                    if (atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_BeveledNormal");
                        // A new SpriteState leaves the selected and disabled sprites unset,
                        // replacing any the button had before.
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_BeveledHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_BeveledPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                case BUTTON_POSITION_SPRITE.FIRST:
                    if (atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_TopNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_TopHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_TopPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                case BUTTON_POSITION_SPRITE.LAST:
                    if (atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_BottonNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_BottonHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_BottonPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                default:
                    if (atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_CenterNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_CenterHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_CenterPressed");
                        button.spriteState = spriteState;
                    }
                    break;
            }
		}
    }
}
