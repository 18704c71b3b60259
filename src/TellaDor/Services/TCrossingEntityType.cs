namespace TellaDor.Services
{
    public enum TVehicleType
    {
        car,
        emergency
    }

    public enum TDifficulty
    {
        Easy,
        Medium,
        Hard
    }

    public enum TCrossingEntityType
    {
        pedestrian,
        animal,
        bicycle,
        tornado,
        dog,
        horse,
        cow,
        pig
    }
}
