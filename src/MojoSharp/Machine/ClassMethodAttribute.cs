/*
 * Attribute whose presence lets VirtualMachine call a public method from a script; its three
 * strings are descriptive metadata the shown machine never reads.
 */
using System;

namespace MojoSharp.Machine
{
    /// <summary>
    /// Marks a script-callable method with its return type, parameters and description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ClassMethodAttribute : Attribute
    {
        public string ReturnType { get; private set; }
        public string Parameters { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Leaves Parameters as the empty string, for methods declared without parameters.
        /// </summary>
        public ClassMethodAttribute(string returnType, string description) : this(returnType, string.Empty, description)
        {
        }

        public ClassMethodAttribute(string returnType, string parameters, string description)
        {
            ReturnType = returnType;
            Parameters = parameters;
            Description = description;
        }
    }
}
