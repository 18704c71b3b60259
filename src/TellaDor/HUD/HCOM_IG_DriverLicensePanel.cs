/*
 * Shows the driver's license points as a zero-padded "current/max" label and as a row of bar
 * objects lit in proportion to the points, both refreshed every frame from the injected driver
 * target service. ShowComponent must run before Update can work, because it caches the descriptor
 * that both setters read; it also hides the panel when the maximum is zero.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_DriverLicensePanel : AbstractHComponent
    {
        [Inject] private IDriverTargetService _driverTargetService;
        HDES_IG_DriverLicensePanel descriptor;

        public override void ShowComponent(object screenData)
        {
            descriptor = GetComponent<HDES_IG_DriverLicensePanel>();
            SetPoints();

            if (_driverTargetService.MaxPoints == 0)
            {
                gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            SetPoints();
            SetBars();
        }

        private void SetPoints()
        {
            descriptor.licensePoints.text = string.Format("{0:000}/{1:000}", _driverTargetService.CurrentPoints, _driverTargetService.MaxPoints);
        }

        private void SetBars()
        {
            // Bar i is lit while the ratio is above i/count: with 4 bars and 30 of 100 points, p
            // is 0.3 and s is 0.25, so bars 0 and 1 are on and bars 2 and 3 are off.
            float p = (float)_driverTargetService.CurrentPoints / _driverTargetService.MaxPoints;
            float s = 1f / descriptor.bars.Count;
            for (int i = 0; i < descriptor.bars.Count; i++)
            {
                descriptor.bars[i].SetActive((p > i * s));
            }
        }

    }
}
