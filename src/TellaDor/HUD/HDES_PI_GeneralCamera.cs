/*
 * Camera selectors in two sets suffixed PI and PO, each with next-student, next-instructor,
 * driving and free camera buttons. A clone camera selectable and a minimap selectable sit outside
 * both sets.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TellaDor.HUD
{
    public class HDES_PI_GeneralCamera : AbstractHComponentDescriptor
    {
        public Selectable NextStudentCameraPISelectable;
        public Selectable NextInstructorCameraPISelectable;
        public Selectable DrivingCameraPISelectable;
        public Selectable FreeCameraPISelectable;
        public Selectable CloneCameraSelectable;
        public Selectable NextStudentCameraPOSelectable;
        public Selectable NextInstructorCameraPOSelectable;
        public Selectable DrivingCameraPOSelectable;
        public Selectable FreeCameraPOSelectable;
        public Selectable MinimapSelectable;
    }
}
