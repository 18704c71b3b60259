using System;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.U2D;

namespace TellaDor.Services
{
    public interface IGUIService
    {
        void ChangeScreen(string screenName);

        void ChangeScreen(string screenName, object screenData);

        void ShowPopup(IPopupData data);

        void ShowPopup(IPopupData data, string prefabName, Func<string, bool> callback, POPUP_CLOSE_MODE closeMode);

        void ShowPopup(IPopupData data, string prefabName, POPUP_CLOSE_MODE closeMode);

        void CloseLastPopup();

        void CloseAllPopups();

        void EvaluatePopupSignal(string signal);

        void ShowMessage(IHUDMessage message);

        void ShowMessage(string message);

        void HideMessage();

        void SubscribeSceneGUI(ISceneGUIService sceneGUI);

        SpriteAtlas GetSpriteAtlas(string atlasName, Action<UnityEngine.Object> onAtlasReady);

        GameObject CreatePrefab(string prefabName);

        /// <summary>
        /// Shows the screens and popups on the monitors, or leaves the monitors blank.
        /// </summary>
        void EnableMonitors(bool enable);

        bool IsVRActive { get; }

        IAnimDefinition GetAnimationDefinition(string animKey);
    }
}
