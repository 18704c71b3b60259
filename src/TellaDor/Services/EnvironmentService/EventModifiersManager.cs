using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Applied while its event is on and, when it names weathers, the weather is one of them.
    /// </summary>
    public abstract class EventModifiersManager : ModifiersManager
    {
        private readonly EnvironmentParams.TModifier _event;
        private readonly EnvironmentParams.TWeather[] _weathers;

        protected EventModifiersManager(EnvironmentParams.TModifiers modifierType, EnvironmentParams.TModifier modifierEvent, params EnvironmentParams.TWeather[] weathers) : base(modifierType)
        {
            _event = modifierEvent;
            _weathers = weathers;
        }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return configuration.CurrentModifierEventsState.TryGetValue(_event, out bool on) && on
                && (_weathers.Length == 0 || _weathers.Contains(configuration.CurrentWeather));
        }
    }
}
