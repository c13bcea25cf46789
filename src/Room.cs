using System.Collections.Generic;

/// <summary>
/// The rooms: the one I am in (set by 2_11) and the room types, read on first use from the
/// hall/roomType resource in room-index order.
/// </summary>
public class Room
{
    public static CurrRoomInfo currRoomInfo = new CurrRoomInfo();
    private static List<RoomType> roomList = null;

    public static List<RoomType> RoomList
    {
        get
        {
            if (roomList == null)
                roomList = XMlDesSer.XmlDeserialize<List<RoomType>>(HallResHelper.LoadTexgAsset("hall/roomType").text);
            return roomList;
        }
    }

    public static RoomType GetRoomTypeByRoomIndex(int roomIndex)
    {
        return RoomList[roomIndex];
    }

    // 金币够不够进入该房间：isGold 按金币下限，否则按当前房间的币种
    public static bool checkCanEnterRoom(Player p, RoomType room, bool isGold)
    {
        int coinType = isGold ? (int)CoinType.gold : currRoomInfo.coinType;
        return p.m_Coin0 >= room.LimitCoin[coinType].limitMin;
    }
}
