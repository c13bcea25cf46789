/// <summary>
/// One room type of hall/roomType.xml: its state and its coin limits indexed by CoinType.
/// </summary>
public class RoomType
{
    public int RoomState;       // -1 关闭
    public LimitCoin[] LimitCoin;
}
