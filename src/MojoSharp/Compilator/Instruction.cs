/*
 * One bytecode step: an opcode plus the operands that opcode reads.
 */
namespace MojoSharp.Compilator
{
    public class Instruction
    {
        public OpCode Code;
        public object Value;
        public string ClassName;
        public string MethodName;
        public int Target;
    }
}
