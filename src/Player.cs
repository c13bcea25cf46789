/// <summary>
/// One seat's player as the hall messages give it; PlayerIndex is the local index (0 is me).
/// </summary>
public class Player
{
    public byte PlayerIndex;
    public int Uid;
    public string Nick = "";
    public long m_Coin0;        // 金币
    public byte State;          // 0 未准备，10 挂起，20 准备
    public int Deskid;
    public bool IsReConnect;
    public int JiabeiNum;
    public int JinYan;          // 1 被禁言
    public int VipLevel;
}
