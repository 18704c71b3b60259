/// <summary>
/// The ids of the input actions the Training Manager editor reads.
/// </summary>
public static class ActionsConstants
{
    public const int Undo = 381;
    public const int Redo = 382;
    public const int EndEdit = 383;
    public const int CameraToDefault = 384;
}
