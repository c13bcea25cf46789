using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using info.soldavo.anqing.mj;
using UnityEngine;
using Xunit;

// Hall and network (job 9): frames both ways over loopback, and the hall messages decoded into Desk/Room.
public class NetworkTests : IDisposable
{
    readonly GameServer server = new GameServer();

    public NetworkTests()
    {
        FrameLoop.Reset(typeof(Desk).Assembly);
        GameConfig.ServerPort = server.Port;
        new GameObject("net").AddComponent<MessageManage>();
        FrameLoop.Frame();
    }

    public void Dispose()
    {
        MessageManage.Close();
        server.Dispose();
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++) { Thread.Sleep(5); FrameLoop.Frame(); }
        Assert.True(done());
    }

    // site, uid, nick, coins, state, desk id, reconnect, jiabei, jinyan, vip
    static object[] Seat(byte site, int uid, string nick)
    {
        return new object[] { site, uid, GameServer.Fixed(nick, 32), 5000L, (byte)20, 7, (byte)1, 2, 1, 3 };
    }

    void Snapshot(byte mySite, params object[][] seats)
    {
        var f = new List<object> { mySite, (byte)1, 4321, 100 + mySite, (byte)seats.Length };
        foreach (object[] s in seats) f.AddRange(s);
        server.Send(3, 2, f.ToArray());
    }

    [Fact]
    public void ClientFrameReachesServer()
    {
        MessageLogic.SendMsg_3_1(2, 7, 99);
        Assert.Equal(new byte[] { 2, 7, 0, 0, 0, 99, 0, 0, 0 }, server.WaitFor(3, 1, 2000).Fields);
    }

    [Fact]
    public void ServerFrameReachesMessageArrivaled()
    {
        MessageDate got = null;
        MessageLogic.event_MessageArrivaled += m => got = m;
        server.Send(4, 99, (byte)5, -7, 1L << 40, GameServer.Fixed("安庆", 12), new byte[] { 1, 2 });
        Until(() => got != null);
        byte[] rest = new byte[2];
        Assert.Equal(new object[] { (byte)4, (byte)99, (byte)5, -7, 1L << 40, "安庆" },
            new object[] { got.MessageCmd, got.MessageSCmd, got.ReadByte(), got.ReadInt32(), got.ReadInt64(), got.ReadString(12, Encoding.UTF8) });
        got.ReadDate(ref rest);
        Assert.Equal(new byte[] { 1, 2 }, rest);
    }

    [Theory]
    [InlineData(0, 101, 0, 103)]
    [InlineData(1, 0, 103, 100)]
    public void SnapshotSeatsPlayersFromMySite(byte mySite, int right, int opposite, int left)
    {
        var changed = new List<Player>();
        MessageLogic.event_DeskPlayerChangeInfo += (p, type) => { if (type == 0) changed.Add(p); };
        Snapshot(mySite, Seat(0, 100, "东"), Seat(1, 101, "南"), Seat(3, 103, "北"));
        Until(() => changed.Count == 4);
        Assert.Equal(new[] { 100 + mySite, right, opposite, left }, Array.ConvertAll(Desk.Players, p => p.Uid));
        Assert.Equal(new byte[] { 0, 1, 2, 3 }, changed.ConvertAll(p => p.PlayerIndex));
        Assert.Equal(Desk.Players, changed);
        Player me = Desk.Players[0];
        Assert.Equal(new object[] { mySite, (byte)1, 4321, 100 + mySite, mySite == 0 ? "东" : "南", 5000L, (byte)20, 7, true, 2, 1, 3 },
            new object[] { Desk.GetMySiteID(), Desk.DeskType, Desk.DeskPwd, Desk.Owner, me.Nick, me.m_Coin0, me.State, me.Deskid, me.IsReConnect, me.JiabeiNum, me.JinYan, me.VipLevel });
    }

    [Fact]
    public void Item2_75RaisesFieldsInOrderAndDoublesTheUser()
    {
        Snapshot(0, Seat(0, 100, "a"), Seat(1, 101, "b"));
        int[] got = null;
        string desc = null;
        MessageLogic.event_DecodeMsg_2_75 += (a, b, c, d, e, f, g, h, s) => { got = new[] { a, b, c, d, e, f, g, h }; desc = s; };
        server.Send(2, 75, 3, 4, 9, 101, 100, 0, 50, 6, "加倍");
        Until(() => got != null);
        Assert.Equal(new[] { 3, 4, 9, 101, 100, 0, 50, 6 }, got);
        Assert.Equal("加倍", desc);
        Assert.Equal(4, Desk.Players[1].JiabeiNum);
    }

    [Fact]
    public void RoomChange2_11SetsRoomOnlyWhenItWentThrough()
    {
        var got = new List<string>();
        MessageLogic.event_DecodeMsg_2_11 += (ret, opt, info, desc) => got.Add(ret + " " + opt + " " + info.roomIndex + " " + info.coinType + " " + desc);
        server.Send(2, 11, 1, 2, 2, (byte)0, 2, "ok");
        server.Send(2, 11, 0, 2, 3, (byte)0, 4, "full");
        Until(() => got.Count == 2);
        Assert.Equal(new[] { "1 2 2 0 ok", "0 2 3 0 full" }, got);
        Assert.Equal(2, Room.currRoomInfo.roomIndex);
        Assert.Equal(50000, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[Room.currRoomInfo.coinType].limitMin);
    }

    [Fact]
    public void PlayerLeavingEmptiesTheSeat()
    {
        Snapshot(2, Seat(2, 102, "me"), Seat(3, 103, "right"));
        Player left = null;
        MessageLogic.event_DeskPlayerChangeInfo += (p, type) => { if (type == 21) left = p; };
        var f = new List<object> { (byte)21 };
        f.AddRange(Seat(3, 103, "right"));
        server.Send(3, 3, f.ToArray());
        Until(() => left != null);
        Assert.Equal(new object[] { 103, (byte)1, 0, "", 102 },
            new object[] { left.Uid, left.PlayerIndex, Desk.Players[1].Uid, Desk.Players[1].Nick, Desk.Players[0].Uid });
    }
}
