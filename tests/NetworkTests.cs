using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using info.soldavo.anqing.mj;
using UnityEngine;
using Xunit;

// Hall and network (job 9): frames both ways over loopback, and the desk messages decoded into Desk.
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
        server.Send(4, 99, (byte)5, -7, 1L << 40, GameServer.Fixed("东风", 12), new byte[] { 1, 2 });
        Until(() => got != null);
        byte[] rest = new byte[2];
        Assert.Equal(new object[] { (byte)4, (byte)99, (byte)5, -7, 1L << 40, "东风" },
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
