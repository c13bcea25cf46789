using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

// Round end, reveal, reconnect, laizi, menu, top-up and advert, through the scene and server frames.
public class RoundEndTests
{
    GameServer server = Scene.Build();

    // 4_50 as in example/rounds/round.txt: I (site 0) win self-drawn 清一色|大七对, the others lose 20.
    static readonly string Win = "4 50 b:3 b:1 i:2 i:10 i:0 b:0 b:0 b:0 b:1 b:0 b:1 b:4 b:0 b:3 b:0 b:1 l:0 l:0 l:60 s60:清一色|大七对 b:1 b:2 i:20 i:10 i:60 l:60 b:0"
        + string.Concat(new[] { 1, 2, 3 }.Select(s => " b:" + s + " b:2 b:0 b:0 l:0 l:0 l:-20 s60:x b:0 b:1 i:0 i:-4 i:-20 l:-20 b:0"));
    // A drawn game (type 2): four seats, nobody wins.
    static readonly string Drawn = "4 50 b:2 b:0 i:2 i:10 i:0 b:0 b:0 b:0 b:0 b:0 b:0 b:4"
        + string.Concat(Enumerable.Range(0, 4).Select(s => " b:" + s + " b:1 b:0 b:0 l:0 l:0 l:0 s60: b:0 b:0 i:0 i:0 i:0 l:0 b:0"));

    // A frame as a round script writes it: "cmd scmd b:1 i:2 l:3 s60:text".
    static void Send(string frame)
    {
        string[] w = frame.Split(' ');
        Scene.Send(byte.Parse(w[0]), byte.Parse(w[1]), w.Skip(2).Select(Program.Field).ToArray());
    }

    static GameObject Ui(string path) { return GameObject.Find("UI").transform.Find(path).gameObject; }
    static string Text(string path) { return Ui(path).GetComponent<UILabel>().text; }
    static bool Ready { get { return Ui("MainOper/btnReady").activeSelf; } }
    static T Table<T>() where T : Component { return GameRun.Self.GetComponent<T>(); }

    static List<byte> Hand(int seat) { return Program.Visible(Table<HandsPai>(), seat); }
    static List<byte> Wall() { return Program.Visible(Table<DeskPai>(), -1); }

    // LEFT (site 3) deals me 13 tiles; anim: the deal played through.
    static void Deal(bool anim = true)
    {
        Send("4 10 b:0 b:3 b:3 b:4 b:0 b:0 b:0 b:13 b:10 b:10 b:10 b:11 b:12 b:13 b:19 b:20 b:21 b:28 b:28 b:30 b:31");
        if (anim) FrameLoop.Run(7f);
    }

    [Fact]
    public void SettlementAnimatesThenShowsTheResultRowsThenTheReadyPanel()
    {
        Scene.Seat();
        Deal();
        Send("4 20 b:0 i:0 b:30 i:79");     // I draw 30 and win on it
        FrameLoop.Run(0.5f);
        Send("4 21 b:0 b:13 b:30 b:0");
        Send(Win);
        FrameLoop.Run(5f);
        Assert.False(Ui("Suanfen/FenFrm").activeSelf || Ui("Userinfo/UserMine").activeSelf);  // hands laid down first
        FrameLoop.Run(4f);
        IEnumerable<string> Row(string seat, params string[] lb) { return lb.Select(l => Text("Suanfen/FenFrm/SfItem" + seat + "/txt" + l)); }
        Assert.Equal("清一色大七对", Text("Suanfen/FenFrm/txtHuName"));
        Assert.Equal(new[] { "p0", "算分基数:20", "门清x2", "自摸", "清一色", "大七对", "买马x2", "合计60", "+60" },
            Row("Mine", "Name", "Paixinfen", "Item1", "Item2", "Item3", "Item4", "Item6", "Item9", "Defen"));
        Assert.Equal(new[] { "p1", "", "杠钱-4", "合计-20", "-20" }, Row("Right", "Name", "Paixinfen", "Item8", "Item9", "Defen"));
        Assert.False(Ready);
        FrameLoop.Run(8.5f);                                 // the panel's 7 s, then G_SuanFenOver
        Assert.True(Ready);
        Assert.False(Ui("Suanfen/FenFrm").activeSelf || server.HasReceived(4, 100));
        Assert.False(Ui("FrmPayOne").activeSelf);            // 5000 coins, room 0 asks 1000
        Ui("BtnFunction").SendMessage("sm_zhanji_click");    // the record button: the last result again
        Assert.True(Ui("Suanfen/FenFrm/btnClose").activeInHierarchy);
        Assert.Equal("+60", Text("Suanfen/FenFrm/SfItemMine/txtDefen"));
    }

    [Fact]
    public void DrawnGameGoesStraightToReadyAnd4_100ContinuesOrEnds()
    {
        Scene.Seat();
        Send("4 100 b:2");                // end, not scoring: the ready panel at once
        Assert.True(Ready);
        Deal();
        Send(Drawn);
        Send("4 100 b:2");                // end while scoring: the panel waits for the end
        FrameLoop.Run(2.5f);
        Assert.False(Ready);
        FrameLoop.Run(1f);
        Assert.True(Ready);
        Assert.False(Ui("Suanfen/FenFrm").activeSelf);

        Deal();
        Send("4 100 b:1");                // continue: kept, answered once the scoring is over
        Send(Drawn);
        FrameLoop.Run(3.5f);
        Assert.Equal(new byte[] { 1 }, Scene.Sent(4, 100).Fields);
        Assert.False(Ready);
    }

    [Fact]
    public void RevealShowsOthersTilesAndTurnsConcealedKongsUp()
    {
        Scene.Seat();
        Deal();
        // RIGHT draws 5, kongs four 5s concealed (face down), draws 6 and discards it
        foreach (string f in new[] { "4 20 b:1 i:0 b:5 i:80", "4 21 b:1 b:8 b:5 b:0", "4 20 b:1 i:8 b:6 i:79", "4 21 b:1 b:1 b:6 b:0" })
        {
            Send(f);
            FrameLoop.Run(0.5f);
        }
        CpgPai cpg = Table<CpgPai>();
        Assert.Equal(new byte[] { 100, 100, 100, 100 }, Scene.Shown(cpg.GetPlayerPai(1)));
        Assert.Equal(new byte[13], Hand(2));
        Send("4 49 b:4 b:0 b:0 b:0 b:1 b:0 b:10 b:1 b:3 b:2 b:3 b:3 b:3 b:4 b:1 b:2 b:0 b:13 b:14 b:3 b:15 b:3 b:16 b:3 b:17 b:3 b:18 b:1"
            + " b:3 b:0 b:13 b:22 b:3 b:23 b:3 b:24 b:3 b:25 b:3 b:26 b:1 b:4 b:0 b:0 b:1 b:1 b:5 b:2 b:0 b:3 b:0");
        Assert.Equal(new byte[] { 5, 5, 5, 5 }, Scene.Shown(cpg.GetPlayerPai(1)));
        Assert.Equal(new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4 }, Hand(1).OrderBy(v => v));
        Assert.Equal(new byte[] { 14, 14, 14, 15, 15, 15, 16, 16, 16, 17, 17, 17, 18 }, Hand(2).OrderBy(v => v));
    }

    // 4_60: count; per seat site, hand count, bought, bonus; my hand as (tile, count); dice(4); 4 unused;
    // per site 0-3 (win tile, way); records [oper, site, tile, 0]; waitfor, tiles left, dealer, caifu, last tile, base.
    static string Reconnect(int waitfor, int mine, string myTens,
        string records = "b:7 b:1 b:3 b:5 b:0 b:1 b:0 b:31 b:0 b:5 b:1 b:28 b:0 b:5 b:2 b:28 b:0 b:5 b:2 b:28 b:0 b:1 b:2 b:6 b:0 b:1 b:3 b:7 b:0")
    {
        return "4 60 b:4 b:0 b:" + mine + " b:1 b:1 b:1 b:13 b:0 b:0 b:2 b:10 b:1 b:2 b:3 b:13 b:0 b:0 b:10 " + myTens
            + " b:11 b:1 b:12 b:1 b:13 b:1 b:19 b:1 b:20 b:1 b:21 b:1 b:29 b:2 b:30 b:1 b:32 b:1 b:3 b:4 b:0 b:0" + string.Concat(Enumerable.Repeat(" b:0", 12))
            + " " + records + " b:" + waitfor + " b:70 b:3 i:2 b:10 i:10";
    }

    [Fact]
    public void ReconnectPutsTheTableBack()
    {
        Scene.Seat();
        Send(Reconnect(1, 14, "b:4"));    // my turn, the fourth 10 just drawn
        Assert.Equal(new byte[] { 10, 10, 10, 10, 11, 12, 13, 19, 20, 21, 29, 29, 30, 32 }, Scene.Shown(Table<HandsPai>().GetPlayerPai(0)).OrderBy(v => v));
        Assert.Equal(new[] { 13, 10, 13 }, new[] { 1, 2, 3 }.Select(s => Hand(s).Count));
        DachuPai dachu = Table<DachuPai>();
        Assert.Equal(new[] { "31", "", "6", "5 7" }, Enumerable.Range(0, 4).Select(p => string.Join(" ", Scene.Shown(dachu.GetPlayerPai((byte)p)))));
        Assert.Equal(new byte[] { 28, 28, 28 }, Scene.Shown(Table<CpgPai>().GetPlayerPai(2)));
        Assert.Empty(Wall());
        Assert.True(GameRun.Self.transform.Find("DeskSeat/zhuangLeft").gameObject.activeSelf);
        Assert.Equal("暗杠 10", Text("GameOper/objOper/OperBtn0/txtName"));
        Assert.True(Ui("GameOper/objOper/OperBtn0").activeSelf && Ui("Daojishi").activeSelf);

        server = Scene.Build();
        Scene.Seat();
        Send(Reconnect(2, 13, "b:3"));    // LEFT's 7 waits for answers: pass at once
        Assert.Equal(new byte[] { 0, (byte)PaiOper.OPER_GUO, 0, 0 }, Scene.Sent(4, 21).Fields);
        Assert.Equal("5 7", string.Join(" ", Scene.Shown(Table<DachuPai>().GetPlayerPai(3))));    // 7 the current discard

        server = Scene.Build();
        Scene.Seat();
        // OPPOSITE ponged 28 and discarded 6, which RIGHT ponged; OPPOSITE's added kong of 28 waits for answers.
        Send(Reconnect(2, 13, "b:3", "b:9 b:1 b:0 b:31 b:0 b:5 b:1 b:28 b:0 b:5 b:2 b:28 b:0 b:5 b:2 b:28 b:0 b:5 b:2 b:6 b:0"
            + " b:5 b:3 b:6 b:0 b:5 b:3 b:6 b:0 b:1 b:3 b:7 b:0 b:7 b:2 b:28 b:0"));
        Assert.Equal(new byte[] { 0, (byte)PaiOper.OPER_GUO, 0, 0 }, Scene.Sent(4, 21).Fields);
        Assert.Empty(Scene.Shown(Table<DachuPai>().GetPlayerPai(2)));
    }

    [Fact]
    public void LaiziFlipTurnsATileAndMarksMyHand()
    {
        Scene.Seat();
        Deal();
        int wall = Wall().Count;
        GameRun.Self.G_Fanlaizi(12, new List<byte> { 13 }, new List<byte> { 12 });
        FrameLoop.Run(4.5f);
        Majiang pizi = Table<DeskPai>().LaiziPi;        // taken from the wall, face up
        Assert.Equal((true, false, (byte)12, wall - 1), (pizi.Visible, pizi.TurnRound, pizi.PaiVal, Wall().Count));
        Assert.Equal(new[] { "True", "13", "12" }, new[] { Ui("Laizi").activeSelf.ToString(), Text("Laizi/txtLaizi"), Text("Laizi/txtGang") });
        bool Mark(byte v, string m) { return Table<HandsPai>().FindPai(v, 0).transform.Find(m).gameObject.activeSelf; }
        Assert.True(Mark(13, "laizi") && Mark(12, "gang"));
        Assert.False(Mark(11, "laizi") || Mark(11, "gang") || Mark(13, "gang"));
    }

    [Fact]
    public void MenuRefusesToLeaveDuringAHandAndLeavesWhenIdle()
    {
        Scene.Seat();
        Deal(false);
        GameObject menu = Ui("BtnFunction");
        menu.SendMessage("sm_btnBack_click");
        Assert.True(Ui("FrmGirlTips").activeSelf);
        Assert.Equal("牌局进行中，不能离开", Text("FrmGirlTips/lbTips"));
        Assert.Null(Scene.Sent(3, 1));
        Assert.True(GameRun.Self.gameObject.activeSelf);

        Send("4 100 b:2");                 // the game is over; not ready: no hang-up first
        menu.SendMessage("sm_btnBack_click");
        Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 }, Scene.Sent(3, 1).Fields);   // leave, any desk
        Assert.False(server.HasReceived(4, 1));
        Assert.False(GameRun.Self.gameObject.activeSelf);
    }

    [Fact]
    public void MenuTogglesSwitches3DAndTakesAScreenshot()
    {
        Scene.Seat();
        GameObject menu = Ui("BtnFunction");
        Transform other = menu.transform.Find("transOther");
        foreach (float x in new[] { -36f, 120f })          // out, then back
        {
            menu.SendMessage("sm_btnFun_click");
            FrameLoop.Run(0.3f);
            Assert.Equal(new Vector3(x, -22.5f, 0f), other.localPosition);
        }
        foreach (string view in new[] { "Cam3D", "CamNormal" })
        {
            menu.SendMessage("sm_3d_click");
            FrameLoop.Run(0.6f);
            Assert.Equal(GameObject.Find(view).transform.position, GameObject.Find("CameraRig").transform.position);
        }

        string shot = Path.Combine(Application.persistentDataPath, GameConfig.GameName + ".png");
        for (int n = 0; n < 2; n++)                       // the second finds the first's picture
        {
            menu.SendMessage("sm_pic_click");
            Assert.False(other.gameObject.activeSelf);    // the menu stays out of the picture
            Assert.False(File.Exists(shot));              // and an old picture is not taken for it
            FrameLoop.Run(0.3f);
            Assert.True(File.Exists(shot) && other.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TopUpPromptInAGoldRoomBelowItsMinimumPaysNothing()
    {
        Scene.Seat();
        Send("2 11 i:1 i:2 i:1 b:0 i:0");  // into room 1 (gold, 10000 at least); I have 5000
        GameRun.Self.showPay();
        Assert.True(Ui("FrmPayOne").activeSelf);
        Assert.Equal("p0，您的金币 5000 不足本场最低 10000，请补充金币", Text("FrmPayOne/lbOffer"));
        Ui("FrmPayOne").SendMessage("sm_buy_click");
        Assert.Equal("此处暂不支持购买", Text("FrmPayOne/lbTips"));
        FrameLoop.Run(0.2f);
        Assert.Empty(server.Received);
    }

    [Fact]
    public void AdvertShowsTheCachedPicture()
    {
        string path = GameConfig.ImgDataPath + OperWWW.Room_AdName[0];
        byte[] png = { 137, 80, 78, 71, 7 };
        Directory.CreateDirectory(GameConfig.ImgDataPath);
        File.WriteAllBytes(path, png);
        try
        {
            server = Scene.Build();
            GameObject ad = GameRun.Self.transform.Find("ad").gameObject;
            Assert.True(ad.activeSelf);
            Assert.Equal(png, ((Texture2D)ad.GetComponent<Renderer>().material.mainTexture).EncodeToPNG());
        }
        finally { File.Delete(path); }
    }
}
