using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public enum SpecialScreenID
    {
        PassengerCam
    }

    /// <summary>
    /// Insets shown over the monitors, each in its rectangle in pixels.
    /// </summary>
    public interface ISpecialScreenService
    {
        void ShowScreen(SpecialScreenID id, int x, int y, int width, int height);

        void HideScreen(SpecialScreenID id);
    }

    public class SpecialScreenService : ISpecialScreenService
    {
        public Dictionary<SpecialScreenID, Rect> Shown { get; } = new Dictionary<SpecialScreenID, Rect>();

        public void ShowScreen(SpecialScreenID id, int x, int y, int width, int height)
        {
            Shown[id] = new Rect(x, y, width, height);
            Debug.Log($"Special screen {id} shown at {x},{y} {width}x{height}");
        }

        public void HideScreen(SpecialScreenID id)
        {
            Shown.Remove(id);
        }
    }

    /// <summary>
    /// The product's monitors: one logic screen each, rendered in one window per monitor when
    /// there are several.
    /// </summary>
    public interface IGlobalCameraService
    {
        bool IsMultiDisplay();

        int NumLogicScreens();
    }

    public class GlobalCameraService : IGlobalCameraService
    {
        [Inject]
        private IConfiguration _configuration = default;

        public bool IsMultiDisplay()
        {
            return NumLogicScreens() > 1;
        }

        public int NumLogicScreens()
        {
            return _configuration.GetIntValue("Product_Screen_Number");
        }
    }
}
