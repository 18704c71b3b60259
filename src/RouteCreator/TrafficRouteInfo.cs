namespace RouteCreator
{
    /// <summary>
    /// How a traffic route ends for each of its vehicles (RouteInfo.loopType): removed, left
    /// stopped, or removed and followed by a new one from the start.
    /// </summary>
    public static class TrafficRouteInfo
    {
        public static class LoopType
        {
            public const int Recircula = 0;
            public const int Alternativo = 1;
            public const int Ida_Vuelta = 2;
        }
    }
}
