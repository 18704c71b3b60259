using System;

namespace MojoSharp.SmartObjects.Attributes
{
    /// <summary>
    /// Marks a method of a smart object that runs the object's script of that event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SmartMethodAttribute : Attribute
    {
        public SmartMethodAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
