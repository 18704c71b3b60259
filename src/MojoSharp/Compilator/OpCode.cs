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
}
