/*
 * Registers the front and back work-light indicators as two more light sprites on a base lights
 * handler. The descriptor is fetched before base initialization runs, so the dictionary and bus
 * hooks set up during initialization can already reach these images. Each step calls the base
 * version first, then adds these two keys.
 */
namespace TellaDor.HUD
{
    public class BDZPLightsHandler : MSPLightsHandler
    {
        private HDES_BDZP_Lights _descLights;
        
        /// <summary>
        /// The descriptor lookup must come before the base call, because InitDict dereferences
        /// _descLights.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_BDZP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }
        
        #region MethodsOverride
        
        protected override void InitDict()
        {
            base.InitDict();
            
            AddSprite(DataBusKey.FrontWorkLights, _descLights.FrontLights);
            AddSprite(DataBusKey.BackWorkLights, _descLights.BackLights);
        }
        
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            
            databus.SubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
        }
        
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
        }
        
        /// <summary>
        /// Each icon shows its bus value, and state is the fallback used when the key has never
        /// been written.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descLights.FrontLights, GetValue(DataBusKey.FrontWorkLights, state));
            SetActive(_descLights.BackLights, GetValue(DataBusKey.BackWorkLights, state));
        }
        
        /// <summary>
        /// Sets both icons to state whatever the bus holds, for example all on during a start-up
        /// check or all off.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.FrontLights, state);
            SetActive(_descLights.BackLights, state);
        }
        
        #endregion
    }
}
