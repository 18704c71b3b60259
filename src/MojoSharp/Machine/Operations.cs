/*
 * Arithmetic and string helpers for scripts: each method pops its arguments last-first, computes
 * with Unity math and pushes one result.
 */
using System.Globalization;
using UnityEngine;
using MojoSharp.Context;

namespace MojoSharp.Machine
{
    public class Operations : Class
    {
        public Operations(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
        }

        [ClassMethod("float", "number value, number min, number max", "The float result between the min and max values")]
        public void Clamp()
        {
            // Popped in reverse of the declared order value, min, max; for example, Clamp(12, 0,
            // 10) pushes 10.
            float max = Stack.PopNumber();
            float min = Stack.PopNumber();
            float value = Stack.PopNumber();
            float clamped = Mathf.Clamp(value, min, max);
            Stack.Push(clamped);
        }
        
        [ClassMethod("string", "string string1, string string2", "Adds two strings")]
        public void Concatenate()
        {
            string string2 = Stack.PopString();
            string string1 = Stack.PopString();
            string concatString = string1 + string2;
            Stack.Push(concatString);
        }

        [ClassMethod("float", "string point1, string point2", "Distance between two points")]
        public void Distance()
        {
            string point2String = this.Stack.PopString();
            string point1String = this.Stack.PopString();
            Vector3 point1 = StringToVector3(point1String);
            Vector3 point2 = StringToVector3(point2String);
            
            // For example, "(0,0,0)" and "(3,4,0)" push 5.
            this.Stack.Push(Vector3.Distance(point1, point2));
        }

        /// <summary>
        /// Accepts "x,y,z" with or without one pair of enclosing parentheses; the parentheses are
        /// stripped only if both are present.
        /// </summary>
        private Vector3 StringToVector3(string sVector)
        {
            // Remove the parentheses
            if (sVector.StartsWith("(") && sVector.EndsWith(")"))
            {
                sVector = sVector.Substring(1, sVector.Length - 2);
            }

            // split the items
            string[] sArray = sVector.Split(',');

            // store as a Vector3
            Vector3 result = new Vector3(float.Parse(sArray[0], CultureInfo.InvariantCulture),
                float.Parse(sArray[1], CultureInfo.InvariantCulture),
                float.Parse(sArray[2], CultureInfo.InvariantCulture));

            // Parsing uses the invariant culture, so the decimal separator is a dot. Components
            // after the third are ignored, fewer than three throw, and a non-numeric one throws
            // FormatException.
            return result;
        }
    }
}
