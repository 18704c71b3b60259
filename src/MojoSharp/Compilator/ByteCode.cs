using System.Collections.Generic;

namespace MojoSharp.Compilator
{
    /// <summary>
    /// A compiled script: the instructions the virtual machine runs in order.
    /// </summary>
    public class ByteCode
    {
        public readonly List<Instruction> Instructions = new List<Instruction>();
    }
}
