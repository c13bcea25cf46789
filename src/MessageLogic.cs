/*
 * Routes hall frames. DecodeMessage matches cmd and scmd and reads each body in wire order through
 * MessageDate. It updates Desk or Room, then raises the matching event. The static flags follow a
 * round: OnGameStart sets playing, OnGameSuanFen marks scoring, OnSuanFenOver ends scoring with
 * state 8, and OnGameOver clears playing.
 */
using System;
using System.Text;
using info.soldavo.anqing.mj;

/// <summary>
/// Hall layer: decodes the hall messages into Desk/Room and raises their events, raises
/// event_MessageArrivaled for every frame, and keeps the game-state flags.
/// Hall messages: 2_11 room change, 2_75 item used, 3_1 desk request (out), 3_2 desk snapshot,
/// 3_3 player change, 3_4 desk event. A desc is an int32 byte count then that many UTF-8 bytes.
/// </summary>
public class MessageLogic
{
    public static event Action<MessageDate> event_MessageArrivaled;
    public static event Action<int, int, CurrRoomInfo, string> event_DecodeMsg_2_11;
    public static event Action<int, int, int, int, int, int, int, int, string> event_DecodeMsg_2_75;
    public static event Action<int, string> event_Desk;
    public static event Action<Player, int> event_DeskPlayerChangeInfo;

    public static bool IsInGameing = false;
    public static bool IsInSuanFen = false;
    public static int G_SuanFenOverState = 0;   // 8：算分结束

    public static void OnGameStart()
    {
        IsInGameing = true;
        IsInSuanFen = false;
        G_SuanFenOverState = 0;
    }

    public static void OnGameSuanFen()
    {
        IsInSuanFen = true;
    }

    public static void OnSuanFenOver()
    {
        IsInSuanFen = false;
        G_SuanFenOverState = 8;
    }

    public static void OnGameOver_NoTick()
    {
        IsInGameing = false;
    }

    // 0：可以马上显示准备；算分还在播放时返回1，由算分结束后显示
    public static int OnGameOver()
    {
        IsInGameing = false;
        // If the game ends after OnGameSuanFen but before OnSuanFenOver, the result is 1 and
        // readiness waits until scoring is over.
        return IsInSuanFen ? 1 : 0;
    }

    // 桌子请求：opt（1 离开游戏，2 准备倒计时结束、离开本桌换桌），桌号，密码（0 任意）
    public static void SendMsg_3_1(byte opt, int deskId, int pwd)
    {
        MessageDate msg = new MessageDate();
        MessageManage.InitMessageHead(msg, 3, 1);
        // Fields go in wire order, one byte then two little-endian int32s, so the body is 9 bytes.
        msg.WriteDate(opt);
        msg.WriteDate(deskId);
        msg.WriteDate(pwd);
        MessageManage.SendMessage(msg);
    }

    // MessageManage hands every arrived frame here, in arrival order.
    public static void DecodeMessage(MessageDate msg)
    {
        if (msg.MessageCmd == 2 && msg.MessageSCmd == 11)
            DecodeMsg_2_11(msg);
        else if (msg.MessageCmd == 2 && msg.MessageSCmd == 75)
            DecodeMsg_2_75(msg);
        else if (msg.MessageCmd == 3 && msg.MessageSCmd == 2)
            DecodeMsg_3_2(msg);
        else if (msg.MessageCmd == 3 && msg.MessageSCmd == 3)
            DecodeMsg_3_3(msg);
        else if (msg.MessageCmd == 3 && msg.MessageSCmd == 4)
        {
            // The type byte is read before the desc because fields must be consumed in order.
            int type = msg.ReadByte();
            if (event_Desk != null)
                event_Desk(type, ReadDesc(msg));
        }
        // Raised after the specific decoders, so Desk and Room already hold the new state when
        // listeners see the frame. The frame's read position is then past whatever was decoded.
        if (event_MessageArrivaled != null)
            event_MessageArrivaled(msg);
    }

    // 换房间：ret 1 且 opt 2 表示换房成功
    static void DecodeMsg_2_11(MessageDate msg)
    {
        int ret = msg.ReadInt32();
        int opt = msg.ReadInt32();
        CurrRoomInfo info = new CurrRoomInfo();
        info.roomIndex = msg.ReadInt32();
        // The room is decoded in full even when the change failed. Room.currRoomInfo is replaced
        // only on ret 1 with opt 2, but the event gets the info either way.
        info.coinType = msg.ReadByte();
        string desc = ReadDesc(msg);
        if (ret == 1 && opt == 2)
            Room.currRoomInfo = info;
        if (event_DecodeMsg_2_11 != null)
            event_DecodeMsg_2_11(ret, opt, info, desc);
    }

    // 使用道具：3 加倍，4 禁言，由 GameRun 的事件处理
    static void DecodeMsg_2_75(MessageDate msg)
    {
        int itemid = msg.ReadInt32();
        int num = msg.ReadInt32();
        int effictid = msg.ReadInt32();
        int use_uid = msg.ReadInt32();
        int usetarget_uid = msg.ReadInt32();
        int cointype = msg.ReadInt32();
        int coinval = msg.ReadInt32();
        // Here the desc length is read as its own field and also passed to the event, so ReadDesc
        // is not used.
        int len = msg.ReadInt32();
        string desc = msg.ReadString(len, Encoding.UTF8);
        if (event_DecodeMsg_2_75 != null)
            event_DecodeMsg_2_75(itemid, num, effictid, use_uid, usetarget_uid, cointype, coinval, len, desc);
    }

    // 桌子快照：整桌重置，每个座位都通知一次
    static void DecodeMsg_3_2(MessageDate msg)
    {
        // My seat id is set first because ReadPlayer maps each seat id to a local index through
        // it.
        Desk.SetMySiteID(msg.ReadByte());
        Desk.DeskType = msg.ReadByte();
        Desk.DeskPwd = msg.ReadInt32();
        Desk.Owner = msg.ReadInt32();
        // Seats missing from the snapshot stay empty with Uid 0, and the event below fires once
        // for each of the four local indexes.
        Desk.Players = Desk.EmptySeats();
        byte count = msg.ReadByte();
        for (int i = 0; i < count; i++)
        {
            Player p = ReadPlayer(msg);
            Desk.Players[p.PlayerIndex] = p;
        }
        foreach (Player p in Desk.Players)
        {
            if (event_DeskPlayerChangeInfo != null)
                event_DeskPlayerChangeInfo(p, 0);
        }
    }

    // 玩家变化：0 进入/信息变化，20 返回，21 离开（座位清空，事件带离开的玩家）
    static void DecodeMsg_3_3(MessageDate msg)
    {
        byte type = msg.ReadByte();
        Player p = ReadPlayer(msg);
        Desk.Players[p.PlayerIndex] = type == 21 ? new Player { PlayerIndex = p.PlayerIndex } : p;
        if (event_DeskPlayerChangeInfo != null)
            event_DeskPlayerChangeInfo(p, type);
    }

    static Player ReadPlayer(MessageDate msg)
    {
        Player p = new Player();
        // With my site id 2, a player at site 1 maps to (1 - 2 + 4) % 4 = 3, the left seat.
        p.PlayerIndex = Desk.GetPlayerIndexBySiteId(msg.ReadByte());
        p.Uid = msg.ReadInt32();
        // Nick is a fixed 32-byte field, cut at its first zero byte.
        p.Nick = msg.ReadString(32, Encoding.UTF8);
        p.m_Coin0 = msg.ReadInt64();
        p.State = msg.ReadByte();
        p.Deskid = msg.ReadInt32();
        p.IsReConnect = msg.ReadByte() != 0;
        p.JiabeiNum = msg.ReadInt32();
        p.JinYan = msg.ReadInt32();
        p.VipLevel = msg.ReadInt32();
        return p;
    }

    static string ReadDesc(MessageDate msg)
    {
        return msg.ReadString(msg.ReadInt32(), Encoding.UTF8);
    }
}
