using System.Collections.Generic;

namespace MojoSharp.Compilator
{
    /// <summary>
    /// What one instruction does: push a constant, call a class method, drop the top value, or jump.
    /// </summary>
    public enum OpCode
    {
        Push,
        Call,
        Pop,
        Jump,
        JumpIfFalse,
        Not
    }

    public class Instruction
    {
        public OpCode Code;
        public object Value;
        public string ClassName;
        public string MethodName;
        public int Target;
    }

    /// <summary>
    /// A compiled script: the instructions the virtual machine runs in order.
    /// </summary>
    public class ByteCode
    {
        public readonly List<Instruction> Instructions = new List<Instruction>();
    }
}
