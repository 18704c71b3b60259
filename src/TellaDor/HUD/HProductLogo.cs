/*
 * Shows the configured product's logo on the sibling Image, using the sprite named by
 * ProductModel.ProductLogoFileName in the logo sprite atlas. The atlas is requested through the
 * GUI service once the bundle service is ready, either at injection or from a one-shot
 * OnServiceReady handler. The sprite is applied whenever the atlas becomes available.
 */
using TellaDor.Configuration;
using TellaDor.Event;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component that displays the product logo, taken from the logo sprite atlas
    /// by the logo name of the configured product.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class HProductLogo : AbstractHComponent
    {
        private IConfiguration _configuration;
        private IBundleService _bundleService;
        private SpriteAtlas productAtlas;

        [Inject]
        private void Configure(IConfiguration _configuration, IGUIService _guiService, IBundleService _bundleService)
        {
            this._configuration = _configuration;
            this._bundleService = _bundleService;

            if (_bundleService.IsServiceReady)
            {
                productAtlas = _guiService.GetSpriteAtlas( "HUD_GP_Logo_Atlas.spriteatlas", HandleOnAtlasReady);
            }
            else
            {
                _bundleService.OnServiceReady += OnServiceReady;
            }
        }

        private void OnServiceReady(IService service)
        {        
            // Apply does nothing while productAtlas is null, and HandleOnAtlasReady applies the
            // sprite when the atlas callback arrives.
            productAtlas = _guiService.GetSpriteAtlas("HUD_GP_Logo_Atlas.spriteatlas", HandleOnAtlasReady); 
            Apply();
            // The handler removes itself on its first call, so the atlas request runs only once.
            _bundleService.OnServiceReady -= OnServiceReady;
        }

        private void HandleOnAtlasReady(UnityEngine.Object atlas)
        {
            productAtlas = (SpriteAtlas)atlas;
            Apply();
        }

        private void Apply()
        {
            // A KeyNotFoundException raised while reading the logo name or the sprite is logged
            // instead of propagating. A null atlas or null logo name leaves the current sprite
            // unchanged.
            try
            {        
                if (productAtlas != null && _configuration.ProductModel.ProductLogoFileName != null)
                {
                    GetComponent<Image>().sprite = productAtlas.GetSprite(_configuration.ProductModel.ProductLogoFileName);
                }
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Debug.LogError("Product without label for logo. " + e);
            }
        }

        public override void ShowComponent(object screenData)
        {
        }
    }
}
