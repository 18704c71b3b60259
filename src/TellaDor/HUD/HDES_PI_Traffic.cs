/*
 * Traffic event selectables: one restore control, plus one each for accident, damaged vehicle,
 * emergency vehicle, pedestrian, pig, dog, bike, cow, horse, train, overtaking and traffic jam.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Traffic : AbstractHComponentDescriptor
    {
        public Selectable RestoreSelectable;
        public Selectable AccidentSelectable;
        public Selectable DamagedVehicleSelectable;
        public Selectable EmergencyVehicleSelectable;
        public Selectable PedestrianSelectable;
        public Selectable PigSelectable;
        public Selectable DogSelectable;
        public Selectable BikeSelectable;
        public Selectable CowSelectable;
        public Selectable HorseSelectable;
        public Selectable TrainSelectable;
        public Selectable OvertakingSelectable;
        public Selectable TrafficJamSelectable;
    }
}
