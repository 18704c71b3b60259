/*
 * Shows the counts of security and efficiency infractions as rows of bar images with "x" counters.
 * InitializeComponent caches the descriptor, subscribes to infraction writes on the data bus and
 * draws the current counts. Each bus event redraws only the category it names and reads that
 * category's total back from the infraction service. OnDestroy removes the subscription.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services.Infraction;

namespace TellaDor.HUD
{
    public class HCOM_IG_InfractionsBar : AbstractHComponent
    {
        public int maxValue = 4;

        private HDES_IG_InfractionsBar infractionBarDescriptor;

        [Inject] protected IDataBusService databus;

        [Inject] private IInfractionService infractionService;

        public override void ShowComponent(object screenData)
        {

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            infractionBarDescriptor = (HDES_IG_InfractionsBar)descriptor;
            SubscribeToBus();
            SetInitialValues();
        }

        private void SetSecurityErrors(int number)
        {
            for (int i = 0; i < infractionBarDescriptor.infractionBars.Length; i++)
            {
                // Bars below the count fade in over 0.4 seconds and the rest fade out, so a count
                // of 2 lights bars 0 and 1 and shows "x2". A count above the array length lights
                // every bar, and the counter still shows the full number.
                infractionBarDescriptor.infractionBars[i].CrossFadeAlpha(i < number ? 1 : 0, 0.4f, false);
            }

            infractionBarDescriptor.counterInfraction.text = "x" + number;
        }

        private void SetEfficiencyErrors(int number)
        {
            for (int i = 0; i < infractionBarDescriptor.errorBars.Length; i++)
            {
                infractionBarDescriptor.errorBars[i].CrossFadeAlpha(i < number ? 1 : 0, 0.4f, false);
            }

            infractionBarDescriptor.counterError.text = "x" + number;
        }

        private void SubscribeToBus()
        {
            databus.SubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
        }

        private void UnsubscribeToBus()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
        }

        private void SetInitialValues()
        {
            SetSecurityErrors(infractionService.Count(Category.Security));
            SetEfficiencyErrors(infractionService.Count(Category.Efficiency));
        }

        /// <summary>
        /// Categories other than security and efficiency change nothing.
        /// </summary>
        private void SetErrors(DataBusObject data)
        {
            if (data.Id.Equals(DataBusKey.Infraction))
            {
                if (((InfractionEventData)data.Value).Category.Equals(Category.Security))
                {
                    SetSecurityErrors(infractionService.Count(Category.Security));
                }
                else if (((InfractionEventData)data.Value).Category.Equals(Category.Efficiency))
                {
                    SetEfficiencyErrors(infractionService.Count(Category.Efficiency));
                }
            }
        }

        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            // Returns defaultValue when the key cannot be read; otherwise the stored value is cast
            // to T.
            if (!databus.TryRead(id, out DataBusObject result))
            {
                return defaultValue;
            }

            return (T)result.Value;
        }

        private void OnDestroy()
        {
            UnsubscribeToBus();
        }
    }

}
