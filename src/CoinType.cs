/// <summary>
/// Coin types; the value indexes RoomType.LimitCoin.
/// </summary>
public enum CoinType
{
    gold = 0,
}
