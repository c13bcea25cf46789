/// <summary>
/// The hall: its game rooms.
/// </summary>
public class Hall
{
    public enum RoomIndex
    {
        hallIndex_majiang = 0,
    }
}
