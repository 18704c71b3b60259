namespace TMCommand
{
    /// <summary>
    /// An undoable edit of the Training Manager editor.
    /// </summary>
    public interface ITMCommand
    {
        void Execute();
        void Undo();
        void Clear();
    }
}
