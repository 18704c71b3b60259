/*
 * Screen base that fans message calls out to every AbstractHComponentWithMessagingSupport found
 * below it. ShowScreen first runs the normal descriptor-driven setup, then records the messaging
 * components. Each ShowMessage and HideMessage overload forwards the same call, in list order, to
 * every recorded component. Messages sent before the first ShowScreen reach no component, because
 * the list starts empty.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public abstract class AbstractHScreenWithMessagingSupport : AbstractHScreen, ICanShowMessages
    {
        /// <summary>
        /// Survives across ShowScreen calls, growing as new messaging components appear.
        /// </summary>
        protected List<AbstractHComponentWithMessagingSupport> componentsThatCanShowMessages
          = new List<AbstractHComponentWithMessagingSupport>();
        /// <summary>
        /// Empty material name; MustShowMonitorBackground is left to subclasses.
        /// </summary>
        public override string GetMaterialBackgroundName() { return string.Empty; }

        public override void ShowScreen(object screenData)
        {
            // The children are collected after base.ShowScreen so that handlers created there are
            // included. Further calls only add components not already in the list, so a component
            // receives each message once.
            base.ShowScreen(screenData);
            // Only active descendants are found, since includeInactive is not passed.
            AbstractHComponentWithMessagingSupport[] allComponents
              = transform.GetComponentsInChildren<AbstractHComponentWithMessagingSupport>();
            for (int i = 0; i < allComponents.Length; ++i)
            {
                if (allComponents[i] != null && !componentsThatCanShowMessages.Contains(allComponents[i]))
                {
                    componentsThatCanShowMessages.Add(allComponents[i]);
                }
            }
        }

        /// <summary>
        /// Each overload passes its call unchanged to every recorded component; with an empty list
        /// it does nothing.
        /// </summary>
        public void ShowMessage()
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage();
            }
        }

        public void ShowMessage(string message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage(message);
            }
        }

        public void ShowMessage(IHUDMessage message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage(message);
            }
        }

        public void HideMessage()
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].HideMessage();
            }
        }

        public void HideMessage(IHUDMessage message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].HideMessage(message);
            }
        }
    }
}
