/*
 * Hands the minimap descriptor to the minimap service, immediately if the service is ready or else
 * from its ready event, and on show stretches the map canvas to fill its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class HCOM_IG_MinimapPanel : AbstractHComponent
    {
        [Inject]
        protected IMiniMapService  _minimapService;
        private HDES_IG_MinimapPanel minimapDescriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            minimapDescriptor = descriptor as HDES_IG_MinimapPanel;   
            if(_minimapService.IsServiceReady)
                _minimapService.SetMinimapConfig(minimapDescriptor);
            else
                _minimapService.OnServiceReady += OnMiniMapServiceReady;
        }

        public override void ShowComponent(object screenData)
        {
            RectTransform mapCanvasRectTX = minimapDescriptor.miniMapCanvas.gameObject.GetComponent<RectTransform>();
            if (mapCanvasRectTX != null)
            {
                // Anchors spanning 0 to 1 with a zero size delta make the rect exactly match its
                // parent.
                mapCanvasRectTX.anchorMax = Vector2.one;
                mapCanvasRectTX.anchorMin = Vector2.zero;
                mapCanvasRectTX.sizeDelta = Vector2.zero;
                mapCanvasRectTX.localPosition = Vector3.zero;
                mapCanvasRectTX.localScale = Vector3.one;
                mapCanvasRectTX.anchoredPosition = Vector2.zero;
            }
        }

        void OnMiniMapServiceReady(IService service)
        {
            // Unsubscribes first so the configuration is applied only once.
            _minimapService.OnServiceReady -= OnMiniMapServiceReady;
            _minimapService.SetMinimapConfig(minimapDescriptor);
        }
    }
}
