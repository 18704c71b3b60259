using System;
using System.Collections.Generic;
using System.Globalization;

namespace MojoSharp.Machine
{
    /// <summary>
    /// The value stack of one running script: arguments are pushed in order and popped last first.
    /// </summary>
    public class Stack
    {
        private readonly Stack<object> values = new Stack<object>();

        public void Push(object value)
        {
            values.Push(value);
        }

        public void Clear()
        {
            values.Clear();
        }

        public string PopString()
        {
            return Convert.ToString(values.Pop(), CultureInfo.InvariantCulture);
        }

        public float PopNumber()
        {
            return Convert.ToSingle(values.Pop(), CultureInfo.InvariantCulture);
        }

        public bool PopBoolean()
        {
            return Convert.ToBoolean(values.Pop(), CultureInfo.InvariantCulture);
        }
    }
}
