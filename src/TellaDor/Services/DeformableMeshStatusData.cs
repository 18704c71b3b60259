namespace TellaDor.Services
{
    /// <summary>
    /// The heights of one terrain tile, as sent to the other stations.
    /// </summary>
    public class DeformableMeshStatusData
    {
        public int ZoneId;
        public int TileIndex;
        public float[] HeightsArray;
    }
}
