/*
 * Shows a bike's odometer and trip distance as rolling digit displays fed by the data bus. Each
 * bus change stores the value and redraws it. The number is split into decimal digits, and for
 * each position one lamp lights the matching digit. The three lowest positions also slide a strip
 * 20 units per digit, nudged by the next lower digit so the wheels roll between values. The trip
 * display covers four digits; the odometer display adds ten-thousands and hundred-thousands.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    public class BPOdometersBikeHandler : GenericPanelHandler
    {
        /// <summary>
        /// Last odometer value drawn. DisplayIndicators and ForceDisplayIndicators zero it before
        /// redrawing.
        /// </summary>
        private float _odometer;
        private float _distanceTraveled;

        private bool _isIgnitionKey;

        private bool _isEngineRunning;
        private int _keyState;

        protected HDES_BP_Odometers _descOdometersBike;

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // The descriptor must be set before the subscriptions below, since SetOdometer and
            // SetDistanceTraveled draw into it.
            _descOdometersBike = GetComponent<HDES_BP_Odometers>();
            databus.SubscribeOnChangeValue(DataBusKey.Odometer, SetOdometer);
            databus.SubscribeOnChangeValue(DataBusKey.DistanceTraveled, SetDistanceTraveled);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Odometer, SetOdometer);
            databus.UnsubscribeOnChangeValue(DataBusKey.DistanceTraveled, SetDistanceTraveled);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Marking the engine stopped already calls ForceDisplayIndicators(false). The second
            // call redraws both displays from the bus again.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2f));
            }
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            // A stopped engine redraws both displays from the bus.
            if (!_isEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
            _isIgnitionKey = false;
            _odometer = 0;
            SetOdometer(new DataBusObject(DataBusKey.Odometer, this.GetValue<float>(DataBusKey.Odometer, _odometer)));
            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, this.GetValue<float>(DataBusKey.DistanceTraveled, 0f)));
        }

        /// <summary>
        /// Zeroes _odometer and passes it as GetValue's second argument for the odometer, then
        /// redraws odometer and trip from the bus. It differs from DisplayIndicators only in the
        /// value stored in _isIgnitionKey.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            _isIgnitionKey = state;
            _odometer = 0;
            SetOdometer(new DataBusObject(DataBusKey.Odometer, this.GetValue<float>(DataBusKey.Odometer, _odometer)));
            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, this.GetValue<float>(DataBusKey.DistanceTraveled, 0f)));
        }

        private void SetDistanceTraveled(DataBusObject data)
        {
            // The value is taken only when the object's Id is DistanceTraveled; otherwise the last
            // value is redrawn. The cast needs a boxed float.
            _distanceTraveled = data.Id.Equals(DataBusKey.DistanceTraveled) ? (float)data.Value : _distanceTraveled;
            SetKilometer(_descOdometersBike.DistanceTraveled, _distanceTraveled);
        }

        private void SetOdometer(DataBusObject data)
        {
            // Same rule for the odometer, drawn on the extended six-digit display.
            _odometer = data.Id.Equals(DataBusKey.Odometer) ? (float)data.Value : _odometer;
            SetExtendedKilometer(_descOdometersBike.Odometer, _odometer);
        }

        /// <summary>
        /// firstDecimalPlace, secondDecimalPlace and thirdDecimalPlace hold the units, tens and
        /// hundreds digits, and morethenThousands holds the thousands digit. All are taken from the
        /// magnitude through Math.Abs. Higher digits are dropped, so 12345 shows a thousands digit
        /// of 2. Example 123.4: digits 3, 2, 1, 0, and decimalPortion about 0.4.
        /// </summary>
        private void SetKilometer(AbstractHComponentDescriptor.LedBikeKilometer ledKilometer, float kilometer)
        {
            // Calculate Truncated decimal places
            var firstDecimalPlace = Math.Abs((int)(kilometer)) % 10;
            var tens = Math.Abs((int)(kilometer / 10));
            var secondDecimalPlace = Math.Abs(tens) % 10;
            var hundred = Math.Abs(tens / 10);
            var thirdDecimalPlace = Math.Abs(hundred) % 10;

            var morethenThousands = Math.Abs(Math.Abs(hundred / 10)) % 10;
            // decimal part
            var decimalPortion = kilometer - (float)Math.Truncate(kilometer);

            // Each slider moves 20 units per digit plus a share of the next lower position. For
            // 123.4 the units slider sits at 3×20+20×0.4 = 68, tens at 2×20+20×3/10 = 46, and
            // hundreds at 1×20+20×2/10 = 24. Multiplying by 20f first keeps the division in float,
            // so digit 3 gives 6, not 0.
            ledKilometer.UnitSlider.anchoredPosition = new Vector3(ledKilometer.UnitSlider.anchoredPosition.x, firstDecimalPlace * 20f + (20f * decimalPortion));
            ledKilometer.TenSlider.anchoredPosition = new Vector3(ledKilometer.TenSlider.anchoredPosition.x, secondDecimalPlace * 20f + (20f * firstDecimalPlace / 10));
            ledKilometer.HundredSlider.anchoredPosition = new Vector3(ledKilometer.HundredSlider.anchoredPosition.x, thirdDecimalPlace * 20f + (20f * secondDecimalPlace / 10));

            // In each lamp array only the element whose index equals the digit is active, so an
            // array shorter than ten lights nothing for larger digits.
            for (var i = 0; i < ledKilometer.NumbersUnit.Length; i++)
            {
                SetActive(ledKilometer.NumbersUnit[i], i == firstDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersTen.Length; i++)
            {
                SetActive(ledKilometer.NumbersTen[i], i == secondDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersHundred.Length; i++)
            {
                SetActive(ledKilometer.NumbersHundred[i], i == thirdDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersUnitThousand.Length; i++)
            {
                SetActive(ledKilometer.NumbersUnitThousand[i], i == morethenThousands);
            }
        }

        /// <summary>
        /// Same digit and slider scheme as SetKilometer, extended with ten-thousands and
        /// hundred-thousands digits; values of a million or more lose their top digits. Example
        /// 45678.5: units 8, tens 7, hundreds 6, thousands 5, ten-thousands 4, hundred-thousands 0,
        /// and the units slider sits at 8×20+20×0.5 = 170. Only the lowest three positions have
        /// sliders.
        /// </summary>
        private void SetExtendedKilometer(AbstractHComponentDescriptor.LedExtendedBikeKilometer ledKilometer, float kilometer)
        {
            // Calculate Truncated decimal places
            var firstDecimalPlace = Math.Abs((int)kilometer) % 10;
            var tens = Math.Abs((int)(kilometer / 10));
            var secondDecimalPlace = Math.Abs(tens) % 10;
            var hundred = Math.Abs(tens / 10);
            var thirdDecimalPlace = Math.Abs(hundred) % 10;

            var thousands = Math.Abs(hundred / 10);
            var morethenThousands = thousands % 10;
            var tenThousands = thousands / 10;
            var moretenThousands = tenThousands % 10;
            var huge = (tenThousands / 10) % 10;
            // decimal part
            var decimalPortion = kilometer - (float)Math.Truncate(kilometer);

            ledKilometer.UnitSlider.anchoredPosition = new Vector3(ledKilometer.UnitSlider.anchoredPosition.x, firstDecimalPlace * 20f + (20f * decimalPortion));
            ledKilometer.TenSlider.anchoredPosition = new Vector3(ledKilometer.TenSlider.anchoredPosition.x, secondDecimalPlace * 20f + (20f * firstDecimalPlace / 10));
            ledKilometer.HundredSlider.anchoredPosition = new Vector3(ledKilometer.HundredSlider.anchoredPosition.x, thirdDecimalPlace * 20f + (20f * secondDecimalPlace / 10));

            for (var i = 0; i < ledKilometer.NumbersUnit.Length; i++)
            {
                SetActive(ledKilometer.NumbersUnit[i], i == firstDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersTen.Length; i++)
            {
                SetActive(ledKilometer.NumbersTen[i], i == secondDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersHundred.Length; i++)
            {
                SetActive(ledKilometer.NumbersHundred[i], i == thirdDecimalPlace);
            }
            for (var i = 0; i < ledKilometer.NumbersUnitThousand.Length; i++)
            {
                SetActive(ledKilometer.NumbersUnitThousand[i], i == morethenThousands);
            }
            for (var i = 0; i < ledKilometer.NumbersTenThousand.Length; i++)
            {
                SetActive(ledKilometer.NumbersTenThousand[i], i == moretenThousands);
            }
            for (var i = 0; i < ledKilometer.NumbersHundredThousand.Length; i++)
            {
                SetActive(ledKilometer.NumbersHundredThousand[i], i == huge);
            }
        }

        private void ShutOffKilometer(AbstractHComponentDescriptor.LedBikeKilometer ledKilometer)
        {
            foreach (var led in ledKilometer.NumbersHundred)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersTen)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersUnit)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersUnitThousand)
            {
                SetActive(led, false);
            }
        }

        private void ShutOffExtendedKilometer(AbstractHComponentDescriptor.LedExtendedBikeKilometer ledKilometer)
        {
            foreach (var led in ledKilometer.NumbersHundred)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersTen)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersUnit)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersHundredThousand)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersTenThousand)
            {
                SetActive(led, false);
            }
            foreach (var led in ledKilometer.NumbersUnitThousand)
            {
                SetActive(led, false);
            }
        }
    }
}
