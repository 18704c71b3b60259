using TellaDor.Configuration;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The free practice menu: a selection button in its grid for each free practice parameter of
    /// the configuration, whose chosen values it stores as the exercise's parameters in the
    /// context. Its accept control is the screen's first selection, which the screen selects again
    /// when it comes back to the front.
    /// </summary>
    public class HCOM_FreePracticeMenu : AbstractHComponent, ICanStoreParameters
    {
        public const string ParameterButtonPrefab = "ConfigurationParameterButton";

        [Inject] private IConfiguration _configuration;
        [Inject] private IContextService _context;
        [Inject] private DiContainer _container;

        private HDES_FreePracticeMenu _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_FreePracticeMenu)descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            foreach (ConfigurationParam parameter in _configuration.FreePracticeParameters)
            {
                HWID_ConfigurationParameterHSelectionButton button = _container.InstantiatePrefabResource(ParameterButtonPrefab, _descriptor.GridGameObject.transform)
                    .GetComponent<HWID_ConfigurationParameterHSelectionButton>();
                button.ParentComponent = this;
                button.ApplyData(parameter);
            }
            ((IScreenHasSelectableObject)_screen).firstSelectableObject = _descriptor.AcceptButton.gameObject;
        }

        public string GetParameter(string key)
        {
            string value;
            return _context.OriginalExerciseParameteres.TryGetValue(key, out value) ? value : null;
        }

        public void StoreParameter(string key, string value)
        {
            _context.OriginalExerciseParameteres[key] = value;
        }
    }
}
