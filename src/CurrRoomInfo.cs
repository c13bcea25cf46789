/// <summary>
/// The room I am in: its index in Room.RoomList and the coin type it plays for.
/// </summary>
public class CurrRoomInfo
{
    public int roomIndex;
    public byte coinType = (byte)CoinType.gold;
}
