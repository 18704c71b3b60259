namespace TMCommand
{
    /// <summary>
    /// The kinds of item the Training Manager editor places.
    /// </summary>
    public enum TMItemType
    {
        SpawnPoint,
        Trigger,
        Pallet,
        Asset,
        LogSimAsset
    }
}
