/*
 * Reacts to data-bus values on a dashboard panel. InitializeComponent builds a NeedleHandler,
 * fills the key-to-images map, subscribes handlers and sets starting values, in that order. The
 * shared fields engineRunning and ignitionKey drive two outputs: the lights-background hook, and
 * the indicator hooks, which run a timed all-on lamp test when the key reaches 0 with the engine
 * stopped. Lamps are shown or hidden by setting their colour alpha to 1 or 0. Subclasses fill the
 * map in InitDict, add subscriptions and implement the empty hooks, and Close, run from OnDestroy,
 * undoes the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;
using Graphic = UnityEngine.UI.Graphic;
using Image = UnityEngine.UI.Image;

namespace TellaDor.HUD
{
    public class GenericPanelHandler : AbstractHComponent
    {
        [Inject] protected IDataBusService databus;
        [Inject] protected IVehicleDatabaseService vehicledb;
        [Inject] protected IVehicleService vehicleService;
        [Inject] protected ICoroutineService coroutineService;

        private NeedleHandler _needleHandler;

        protected bool engineRunning = false;

        protected int ignitionKey;

        private bool _isAnyLight = false;

        private readonly float _nee;

        protected UnityEngine.Coroutine coroutineLateCall;

        public override void ShowComponent(object screenData)
        {
            return;
        }

        /// <summary>
        /// The order matters: the needle handler must exist before the needle members are used, the
        /// map must be filled before subscribed handlers index it, and SetInitialValues runs last
        /// so it sees the subscriptions in place.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _needleHandler = new NeedleHandler(5f, databus, coroutineService);
            base.InitializeComponent(screen, descriptor);
            InitDict();
            SubscribeToBus();
            SetInitialValues();
        }

        /// <summary>
        /// Maps each bus key to every image that mirrors it. ApplyOnPanel indexes this map
        /// directly, so each key routed to it needs an entry.
        /// </summary>
        protected Dictionary<DataBusKey, List<Image>> sprites = new Dictionary<DataBusKey, List<Image>>();

        protected virtual void InitDict()
        {
            sprites = new Dictionary<DataBusKey, List<Image>>();
        }

        /// <summary>
        /// Appends rather than replaces, so two calls with one key make both images follow that
        /// key. It also recreates the map after Close has set it to null.
        /// </summary>
        protected void AddSprite(DataBusKey key, Image sprite)
        {
            if (sprites == null)
                sprites = new Dictionary<DataBusKey, List<Image>>();

            if (!sprites.ContainsKey(key))
            {
                sprites.Add(key, new List<Image>());
            }

            sprites[key].Add(sprite);
        }

        private IEnumerator<float> coroutineAnimation;

        protected virtual void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, OnValueLights);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnValueLights);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, OnValueLights);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }


        protected virtual void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnValueLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnValueLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, OnValueLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }

        protected virtual void SetInitialValues()
        {
            // Starts the panel as if the engine were stopped, taking the same path as a real stop.
            OnEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
        }

        /// <summary>
        /// Returns defaultValue only when the bus holds nothing for id. A stored value of another
        /// type makes the cast throw InvalidCastException instead of falling back.
        /// </summary>
        protected T GetValue<T>(DataBusKey id, T defaultValue)
        {
            if (databus.TryRead(id, out var result))
            {
                return (T) result.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// The bus value must be a bool: true gives each image for the key alpha 1, false gives
        /// alpha 0.
        /// </summary>
        protected virtual void ApplyOnPanel(DataBusObject dataBusObject)
        {
            foreach (var image in sprites[dataBusObject.Id])
            {
                SetActive(image, (bool) dataBusObject.Value);
            }
        }

        /// <summary>
        /// Only alpha changes, so the image stays enabled and keeps its RGB colour.
        /// </summary>
        public void SetActive(Image sprite, bool set)
        {
            var color = sprite.color;
            color.a = set ? 1 : 0;
            sprite.color = color;
        }

        /// <summary>
        /// Same alpha toggle for any Graphic, such as Text; Image arguments pick the more specific
        /// overload above.
        /// </summary>
        public void SetActive(Graphic graphic, bool set)
        {
            var color = graphic.color;
            color.a = set ? 1 : 0;
            graphic.color = color;
        }

        private void OnEngineRunning(DataBusObject dataBusObject)
        {
            engineRunning = (bool) dataBusObject.Value;
            CheckStateLightsBackground();
            OnEngineRunningIndicatorsAnimation();
        }

        private void OnIgnitionKey(DataBusObject dataBusObject)
        {
            ignitionKey = (int) dataBusObject.Value;
            CheckStateLightsBackground();
            OnIgnitionKeyIndicatorsAnimation();
        }

        /// <summary>
        /// Re-reads all light keys instead of using obj, so a change on any one of them yields the
        /// combined state.
        /// </summary>
        private void OnValueLights(DataBusObject obj)
        {
            _isAnyLight = IsAnyLightOn();
            CheckStateLightsBackground();
        }

        /// <summary>
        /// True when at least one of the five keys reads true; keys absent from the bus count as
        /// off.
        /// </summary>
        protected bool IsAnyLightOn()
        {
            return TryRead(DataBusKey.PositionLights) ||
                   TryRead(DataBusKey.BeamLights) ||
                   TryRead(DataBusKey.FullBeamLights) ||
                   TryRead(DataBusKey.FrontFogLights) ||
                   TryRead(DataBusKey.RearFogLights);
        }

        /// <summary>
        /// The condition reduces to engineRunning || ignitionKey == 0. Example: engine off and
        /// ignitionKey 1 with beams on gives SetLightsBackground(false); engine off and key 0 with
        /// beams on gives true.
        /// </summary>
        private void CheckStateLightsBackground()
        {
            if (engineRunning || (ignitionKey == 0 && !engineRunning))
            {
                SetLightsBackground(_isAnyLight);
            }
            else
            {
                SetLightsBackground(false);
            }
        }

        protected virtual void SetLightsBackground(bool isOn)
        {
        }

        /// <summary>
        /// Key 0 with the engine stopped starts a two-second lamp test, and key -1 forces the
        /// indicators off. Any other key value leaves them as they are.
        /// </summary>
        private void OnIgnitionKeyIndicatorsAnimation()
        {
            if (ignitionKey == 0 && !engineRunning)
            {
                coroutineAnimation = coroutineService.StartCoroutine(this, InitialAnimation(2));
            }
            else if (ignitionKey == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// A stop cancels pending delayed work so it cannot relight lamps afterwards, then blanks
        /// the indicators; a start shows live bus values.
        /// </summary>
        private void OnEngineRunningIndicatorsAnimation()
        {
            if (!engineRunning)
            {
                if (coroutineLateCall != null)
                {
                    StopCoroutine(coroutineLateCall);
                }
                if (coroutineAnimation != null)
                {
                    coroutineService.StopCoroutine(this, coroutineAnimation);
                }

                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        /// <summary>
        /// The key check after the wait skips the live refresh when the key moved to -1 meanwhile,
        /// because the -1 branch has already blanked the lamps.
        /// </summary>
        IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            if (ignitionKey != -1)
            {
                DisplayIndicators(false);
            }
        }

        protected virtual void ForceDisplayIndicators(bool state)
        {
        }

        protected virtual void DisplayIndicators(bool state)
        {
        }

        /// <summary>
        /// Afterwards sprites is null, so ApplyOnPanel cannot run until InitDict or AddSprite
        /// rebuilds the map.
        /// </summary>
        protected virtual void Close()
        {
            coroutineService.StopAllCoroutines(this);
            UnsubscribeToBus();
            // Iterating a ToList copy lets the loop assign into the dictionary without
            // invalidating the enumerator.
            foreach (var key in sprites.Keys.ToList())
            {
                sprites[key].Clear();
                sprites[key] = null;
            }

            sprites.Clear();
            sprites = null;
            _needleHandler.Close();
        }

        private void OnDestroy()
        {
            Close();
        }

        /// <summary>
        /// Segment i lights when value &gt;= minValue + i * (maxValue - minValue) / count. Example:
        /// min 0, max 100 and five segments give thresholds 0, 20, 40, 60 and 80, so a value of 50
        /// lights the first three. Segment 0 lights for any value at or above min. The bus value
        /// must be a boxed float.
        /// </summary>
        protected virtual void DrawBar(DataBusObject dataBusObject, AbstractHComponentDescriptor.Bar bar)
        {
            var value = (float) dataBusObject.Value;
            var minValue = bar.MinValue;
            var maxValue = bar.MaxValue;

            for (int i = 0; i < bar.BarComponents.Length; i++)
            {
                SetActive(bar.BarComponents[i], value >= (maxValue - minValue) / bar.BarComponents.Length * i + minValue);
            }
        }

        protected void SetImagesActive(Image[] images, bool state)
        {
            foreach (var image in images)
            {
                SetActive(image, state);
            }
        }

        protected void SetTextsActive(Text[] text, bool state)
        {
            foreach (var text1 in text)
            {
                SetActive(text1, state);
            }
        }

        /// <summary>
        /// Returns false when the key is missing or holds false; a non-bool value throws on the
        /// cast.
        /// </summary>
        protected bool TryRead(DataBusKey id)
        {
            return databus.TryRead(id, out var result) && (bool) result.Value;
        }

        /// <summary>
        /// This member and the needle members below forward to the NeedleHandler made in
        /// InitializeComponent, so none of them can be used before that method runs.
        /// </summary>
        protected float NeedleVelocity
        {
            get { return _needleHandler.NeedleVelocity; }
            set { _needleHandler.NeedleVelocity = value; }
        }

        protected virtual void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _needleHandler.RegisterNeedle(needle, needleValue);
        }

        protected virtual void RegisterNeedleInBounds(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _needleHandler.RegisterNeedleInBounds(needle, needleValue);
        }

        protected float NeedleValueFor(DataBusKey id)
        {
            return _needleHandler.NeedleValueFor(id);
        }

        protected void SetRotation(Transform pivot, float rotation)
        {
            _needleHandler.SetRotation(pivot, rotation);
        }

        protected float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
        {
            return _needleHandler.CalculateRotation(needle, value);
        }

        protected float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return _needleHandler.CalculateNeedleValue(needle, value);
        }

        protected float KeepAngleInBounds(float currentValue)
        {
            return _needleHandler.KeepAngleInBounds(currentValue);
        }

        protected IEnumerator SmoothRotation(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            return _needleHandler.SmoothRotation(needle, needleValue);
        }
    }
}
