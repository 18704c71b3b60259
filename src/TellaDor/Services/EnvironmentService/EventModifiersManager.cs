using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Decides whether its modifier is applied to a configuration and creates it.
    /// </summary>
    public interface IModifiersManager
    {
        EnvironmentParams.TModifiers ModifierType { get; }

        bool IsApplied(IEnvironmentConfiguration configuration);

        IModifierEnvironment CreateModifier();
    }

    public abstract class ModifiersManager : IModifiersManager
    {
        protected ModifiersManager(EnvironmentParams.TModifiers modifierType)
        {
            ModifierType = modifierType;
        }

        public EnvironmentParams.TModifiers ModifierType { get; }

        public abstract bool IsApplied(IEnvironmentConfiguration configuration);

        public virtual IModifierEnvironment CreateModifier()
        {
            return new ModifierEnvironment(ModifierType);
        }
    }

    /// <summary>
    /// Applied while the weather is one of its weathers.
    /// </summary>
    public abstract class WeatherModifiersManager : ModifiersManager
    {
        private readonly EnvironmentParams.TWeather[] _weathers;

        protected WeatherModifiersManager(EnvironmentParams.TModifiers modifierType, params EnvironmentParams.TWeather[] weathers) : base(modifierType)
        {
            _weathers = weathers;
        }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return _weathers.Contains(configuration.CurrentWeather);
        }
    }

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

    public class SunnyManager : WeatherModifiersManager
    {
        public SunnyManager() : base(EnvironmentParams.TModifiers.SUNNY, EnvironmentParams.TWeather.SUNNY) { }
    }

    public class CloudyManager : WeatherModifiersManager
    {
        public CloudyManager() : base(EnvironmentParams.TModifiers.CLOUDY, EnvironmentParams.TWeather.CLOUDY) { }
    }

    public class RainyManager : WeatherModifiersManager
    {
        public RainyManager() : base(EnvironmentParams.TModifiers.RAINY, EnvironmentParams.TWeather.RAINY) { }
    }

    public class IcyManager : WeatherModifiersManager
    {
        public IcyManager() : base(EnvironmentParams.TModifiers.ICY, EnvironmentParams.TWeather.ICY) { }
    }

    public class HailManager : WeatherModifiersManager
    {
        public HailManager() : base(EnvironmentParams.TModifiers.HAIL, EnvironmentParams.TWeather.HAIL) { }
    }

    public class SnowManager : WeatherModifiersManager
    {
        public SnowManager() : base(EnvironmentParams.TModifiers.SNOW, EnvironmentParams.TWeather.SNOW) { }
    }

    public class AquaplaningManager : EventModifiersManager
    {
        public AquaplaningManager() : base(EnvironmentParams.TModifiers.AQUAPLANING, EnvironmentParams.TModifier.AQUAPLANING, EnvironmentParams.TWeather.RAINY) { }

        public override IModifierEnvironment CreateModifier()
        {
            return new AquaplaningModifier();
        }
    }

    public class IcyAdherenceManager : EventModifiersManager
    {
        public IcyAdherenceManager() : base(EnvironmentParams.TModifiers.ICY_ADHERENCE, EnvironmentParams.TModifier.ICY_ADHERENCE, EnvironmentParams.TWeather.ICY, EnvironmentParams.TWeather.SNOW) { }
    }

    public class FogManager : EventModifiersManager
    {
        public FogManager() : base(EnvironmentParams.TModifiers.FOG, EnvironmentParams.TModifier.FOG) { }

        public override IModifierEnvironment CreateModifier()
        {
            return new FogModifier();
        }
    }

    public class OilManager : EventModifiersManager
    {
        public OilManager() : base(EnvironmentParams.TModifiers.OIL, EnvironmentParams.TModifier.OIL) { }
    }

    public class DegradedAsphaltManager : EventModifiersManager
    {
        public DegradedAsphaltManager() : base(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, EnvironmentParams.TModifier.DEGRADED_ASPHALT) { }
    }

    /// <summary>
    /// Applied while the wind blows.
    /// </summary>
    public class WindManager : ModifiersManager
    {
        public WindManager() : base(EnvironmentParams.TModifiers.WIND) { }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return configuration.CurrentIntensityWind != EnvironmentParams.TIntensity.NONE;
        }
    }

    /// <summary>
    /// The daytime is always applied.
    /// </summary>
    public class DaytimeManager : ModifiersManager
    {
        public DaytimeManager() : base(EnvironmentParams.TModifiers.DAYTIME) { }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return true;
        }
    }
}
