namespace TellaDor
{
    public static class TellaDorPhysicsConstants
    {
        /// <summary>
        /// The physics layers of the ground kinds, named as the layers are.
        /// </summary>
        public enum ePhysicsMaterialLayers
        {
            P_Ground,
            P_SandTerrain,
            P_GroundTerrain
        }
    }
}
