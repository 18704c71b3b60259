// Stand-in for Rewired: the inspector attribute that picks an action id from a constants class.
using System;

namespace Rewired
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdPropertyAttribute : Attribute
    {
        public ActionIdPropertyAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
