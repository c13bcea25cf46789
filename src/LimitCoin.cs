/// <summary>
/// A room's coin limit for one coin type.
/// </summary>
public class LimitCoin
{
    public long limitMin;   // 进入房间的最少金币
}
