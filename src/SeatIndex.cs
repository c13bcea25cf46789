/// <summary>
/// Local seat indexes; play passes from index to index + 1.
/// </summary>
public enum SeatIndex : byte
{
    MINE = 0,
    RIGHT,
    OPPOSITE,
    LEFT,
}
