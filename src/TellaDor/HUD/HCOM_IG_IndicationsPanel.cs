/*
 * Shows one indication message at a time: a localized text, an optional sprite or frame animation
 * from the HUD sprite atlas, and a timed hide. ShowMessage stops any running animation and hide
 * coroutines before it starts new ones. Both coroutines end through the body's alpha: HideMessage
 * sets it to zero, and the animation loop also stops at its next check. The atlas is requested
 * after injection and may arrive later through the callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_IndicationsPanel : AbstractHComponentWithMessagingSupport
    {
        /// <summary>
        /// Stays null until the atlas is available; the icon and animation code skip sprite changes
        /// while it is null.
        /// </summary>
        SpriteAtlas atlas;

        protected HDES_IG_IndicationsPanel indicationsDescriptor;

        protected IEnumerator animRoutine;
        protected IEnumerator hideRoutine;

        [Inject]
        public void PostInject()
        {
            atlas = _guiService.GetSpriteAtlas("HUD_IG_Atlas.spriteatlas", HandleOnAtlasReady);
        }

        void HandleOnAtlasReady(Object commonAtlas)
        {
            atlas = (SpriteAtlas)commonAtlas;
        }

        public override void ShowComponent(object screenData)
        {

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            indicationsDescriptor = (HDES_IG_IndicationsPanel)descriptor;

            SetInitialValues();
        }

        public override void ShowMessage(IHUDMessage message)
        {
            //Comprobamos que el mensaje es del tipo correcto
            if (!(message is IndicationMessageData))
                return;

            if (animRoutine != null)
                StopCoroutine(animRoutine);
            if (hideRoutine != null)
                StopCoroutine(hideRoutine);

            //Mostramos el mensaje
            if (message.message != null)
            {
                indicationsDescriptor.indicationText.text = Localization.Get(message.message);
            }

            indicationsDescriptor.indicationBody.alpha = 1;

            // A hideAt of zero or less falls back to a 300-second display.
            if (message.hideAt > 0)
            {
                hideRoutine = HideAt(message.hideAt);
                StartCoroutine(hideRoutine);
            }
            else
            {
                hideRoutine = HideAt(300f);
                StartCoroutine(hideRoutine);
            }

            ProcessIcon(message.icon);

        }

        public override void HideMessage()
        {
            indicationsDescriptor.indicationBody.alpha = 0;
        }

        protected void ProcessIcon(string icon)
        {
            if (string.IsNullOrEmpty(icon) == true)
                return;

            // The image is made visible for any non-empty icon, even when no sprite can be set.
            indicationsDescriptor.indicationImage.gameObject.SetActive(true);

            if (icon.StartsWith("anim:"))
            {
                // The "anim:" prefix names an animation definition from the GUI service, so
                // "anim:IG_A95" looks up the key "IG_A95".
                var animKey = icon.Replace("anim:", "");
                IAnimDefinition animDef = _guiService.GetAnimationDefinition(animKey);
                if (animDef != null)
                {
                    animRoutine = StartAnimation(animDef);
                    StartCoroutine(animRoutine);
                }
                else
                {
                    Debug.Log("No esta definida la animacion " + animKey + " en el fichero GUIManagerConfig");
                }
                return;
            }

            // The "icon:" prefix is removed to get the sprite name; any other string is used as
            // the sprite name unchanged.
            if (icon.StartsWith("icon:"))
            {
                if (atlas != null)
                    indicationsDescriptor.indicationImage.sprite = atlas.GetSprite(icon.Replace("icon:", ""));
            }
            else
            {
                if (atlas != null)
                    indicationsDescriptor.indicationImage.sprite = atlas.GetSprite(icon);
            }
        }

        private IEnumerator StartAnimation(IAnimDefinition animDef)
        {
            var iconpref = animDef.spritePrefix;
            var minValue = animDef.minValue;
            var maxValue = animDef.maxValue;
            var interval = animDef.frameSeconds;

            // Frames list every index from minValue to maxValue inclusive: min 1 and max 3 give
            // [1, 2, 3], so sprites prefix1, prefix2 and prefix3 show in turn and then repeat.
            int[] frames = new int[maxValue - minValue + 1];
            int i = 0;
            for (int j = minValue; j <= maxValue; j++)
            {
                frames[i] = j;
                i++;
            }
            int frameCounter = 0;

            // Runs until the message is hidden or the atlas is missing; each frame stays up for
            // frameSeconds.
            while (indicationsDescriptor.indicationBody.alpha != 0)
            {
                if (atlas == null)
                    break;

                indicationsDescriptor.indicationImage.sprite = atlas.GetSprite(iconpref + (frames[frameCounter]).ToString());

                yield return new WaitForSeconds(interval);
                frameCounter = (frameCounter + 1) % frames.Length;
            }

        }

        private IEnumerator HideAt(float hideAt)
        {
            yield return new WaitForSeconds(hideAt);
            HideMessage();
        }

        private void SetInitialValues()
        {
            indicationsDescriptor.indicationBody.alpha = 0;
        }

        private void OnPlayAnimPassengers()
        {
            // A hideAt of -1 is not positive, so this message stays up for the 300-second fallback
            // unless another message replaces it.
            ShowMessage(new IndicationMessageData("hud_ig_animPassengers", "anim:IG_A95", "HUD_InGameAtlas", -1f));
        }


    }

}
