/*
 * Bus controls: stop-requested and upload-requested selectables, each for common and handicapped
 * passengers, plus one that releases the requests.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Bus : AbstractHComponentDescriptor
    {
        public Selectable StopRequestedForCommonSelectable;
        public Selectable StopRequestedForHandicappedSelectable;
        public Selectable UploadRequestedForCommonSelectable;
        public Selectable UploadRequestedForHandicappedSelectable;
        public Selectable ReleaseRequestsSelectable;
    }
}
