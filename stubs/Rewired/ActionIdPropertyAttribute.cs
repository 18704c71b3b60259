// Stand-in for Rewired: the inspector attribute that lists a class's action id constants.
using System;

namespace Rewired
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdPropertyAttribute : Attribute
    {
        public ActionIdPropertyAttribute(Type type)
        {
        }
    }
}
