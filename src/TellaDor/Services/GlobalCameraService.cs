/*
 * Reads the number of logic screens from the configuration key Product_Screen_Number. Two or more
 * screens count as multi-display; one or zero do not.
 */
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.Services
{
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
