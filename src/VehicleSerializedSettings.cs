using System;
/// <summary>
/// A dial gauge's scale: its top value, the angles of zero and of the top, a text label every
/// ValueRange and a separator every SeparatorsRange, the label figures divided by TextPercentage,
/// and how fast the needle follows.
/// </summary>
public class VehicleSerializedSettings
{
    [Serializable]
    public class Settings
    {
        public int ValueMax;
        public float NeedleVelocity;
        public float ZeroValueAngle;
        public float MaxValueAngle;
        public int ValueRange;
        public int SeparatorsRange;
        public int TextPercentage = 1;
    }
}
