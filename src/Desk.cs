/// <summary>
/// The desk I sit at. Players is indexed by local index (0 is me, then right, opposite, left) and
/// always holds four players; an empty seat has Uid 0. Filled by MessageLogic from the hall messages.
/// </summary>
public class Desk
{
    private static Player[] players = null;
    public static byte DeskType = 0;    // 0 普通场，1 开心场（房主建桌）
    public static int DeskPwd = 0;
    public static int Owner = 0;        // 房主 uid
    private static byte mySiteId = 0;

    public static Player[] Players
    {
        get
        {
            if (players == null)
                players = EmptySeats();
            return players;
        }
        set { players = value; }
    }

    // 四个空座位
    public static Player[] EmptySeats()
    {
        Player[] seats = new Player[4];
        for (byte i = 0; i < 4; i++)
            seats[i] = new Player { PlayerIndex = i };
        return seats;
    }

    public static byte GetMySiteID()
    {
        return mySiteId;
    }

    public static void SetMySiteID(byte siteId)
    {
        mySiteId = siteId;
    }

    // 远程座位号 -> 本地索引
    public static byte GetPlayerIndexBySiteId(byte siteId)
    {
        return (byte)((siteId - mySiteId + 4) % 4);
    }

    // 不在本桌返回 null
    public static Player GetPlayerByID(int uid)
    {
        foreach (Player p in Players)
        {
            if (uid != 0 && p.Uid == uid)
                return p;
        }
        return null;
    }
}
