using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Play at the table, through the frames the server sends and the player's clicks.
    public class PlayTests
    {
        readonly GameServer server = Scene.Build();

        static HandsPai Hands { get { return GameRun.Self.GetComponent<HandsPai>(); } }
        static Majiang Mine(byte val) { return Hands.FindPai(val, 0); }

        // Seated at mySite; the seat on my left deals, I get these 13 tiles.
        static void Deal(byte mySite, params byte[] hand)
        {
            Assert.NotNull(Scene.Deal(mySite, hand));
            FrameLoop.Run(1.5f);
        }
        static void Op(int site, PaiOper oper, byte pai, byte type = 0)
        {
            Scene.Send(4, 21, (byte)site, (byte)oper, pai, type);
            FrameLoop.Run(0.3f);
        }
        static void Draw(int site, byte pai, PaiOper oper = PaiOper.OPER_NULL)
        {
            Scene.Send(4, 20, (byte)site, (int)oper, pai, 80);
            FrameLoop.Run(0.5f);
        }
        static byte[] Sent() { return Scene.Sent(4, 21).Fields; }
        static byte[] Frame(int site, PaiOper oper, byte pai) { return new byte[] { (byte)site, (byte)oper, pai, 0 }; }

        static List<byte> Discards(int seat) { return Scene.Shown(GameRun.Self.GetComponent<DachuPai>().GetPlayerPai((byte)seat)); }
        static List<byte> Sets(int seat) { return Scene.Shown(GameRun.Self.GetComponent<CpgPai>().GetPlayerPai((byte)seat)); }
        static List<byte> Flowers(int seat) { return Scene.Shown(GameRun.Self.GetComponent<BuhuaPai>().GetPlayerPai((byte)seat)); }

        // The option buttons shown, by their labels.
        static string Options()
        {
            Transform oper = uiGameOper.Self.transform.Find("objOper");
            return string.Join(",", Enumerable.Range(0, 6).Select(i => oper.Find("OperBtn" + i))
                .Where(b => b.gameObject.activeInHierarchy).Select(b => b.Find("txtName").GetComponent<UILabel>().text));
        }
        static void Press(GameObject obj, string method)
        {
            obj.SendMessage(method);
            FrameLoop.Frame();
        }
        static void PressOption() { Press(uiGameOper.Self.transform.Find("objOper/OperBtn0").gameObject, "OnClick"); }
        static void Hover(byte val, bool over) { Mine(val).gameObject.SendMessage("OnHover", over); }
        static bool Active(Component panel, string path) { return panel.transform.Find(path).gameObject.activeInHierarchy; }

        [Fact]
        public void ReadyAfterAWonRoundStartsAFreshOne()
        {
            Deal(0, 10, 10, 10, 11, 12, 13, 19, 20, 21, 28, 28, 30, 31);
            Scene.Send(2, 75, 3, 2, 0, 101, 0, 0, 0, 0);      // I double, then win
            Op(0, PaiOper.OPER_HU, 31);
            Press(uiMainOper.Self.gameObject, "sm_ready_click");
            Assert.Equal(new byte[] { 20 }, Scene.Sent(4, 1).Fields);
            Assert.Equal(new[] { 1, 1, 1, 1 }, GameRun.Self.currDeskData.JiaBeiVal);
            Deal(0, 1, 1, 10, 11, 12, 19, 20, 21, 28, 29, 30, 33, 34);
            Op(3, PaiOper.OPER_CHUPAI, 1);
            Assert.Equal("碰 1", Options());
        }

        [Fact]
        public void DiscardByClickingATileOnMyTurn()
        {
            Deal(2, 10, 12, 14, 16, 18, 19, 21, 23, 25, 27, 28, 30, 32);
            Draw(2, 5);                                         // no option: nothing sent
            Mine(32).gameObject.SendMessage("OnClick");
            Assert.Equal(Frame(2, PaiOper.OPER_CHUPAI, 32), Sent());
            Assert.Equal(new byte[] { 32 }, Discards(0));
            Assert.Null(Mine(32));
            Op(2, PaiOper.OPER_CHUPAI, 32);                    // the server's echo plays it no second time
            Assert.Equal(new byte[] { 32 }, Discards(0));
            Mine(30).gameObject.SendMessage("OnClick");         // not my turn any more
            Assert.Null(server.WaitFor(4, 21, 200));
        }

        [Fact]
        public void HoverTintsTheSameTileOnTheTableAndTingPreviewShowsWaits()
        {
            Deal(0, 10, 11, 12, 19, 20, 21, 28, 29, 30, 1, 1, 33, 33);
            Op(2, PaiOper.OPER_CHUPAI, 10);
            Op(1, PaiOper.OPER_PENG, 10, 1);
            Op(1, PaiOper.OPER_CHUPAI, 20);
            Majiang discard = PaiArr.CurrDachuPai;
            Hover(20, true);
            Assert.Equal(MjColor.select, discard.PaiColor);
            Hover(20, false);
            Assert.Equal(MjColor.normal, discard.PaiColor);
            Hover(10, true);
            var set = GameRun.Self.transform.Find("CpgPaiRight").Cast<Transform>().Select(t => t.GetComponent<Majiang>()).Where(m => m.Visible);
            Assert.Equal(new[] { MjColor.select, MjColor.select, MjColor.select }, set.Select(m => m.PaiColor));
            Hover(10, false);

            Draw(0, 5);                                         // discarding 5 waits on 1 and 33
            Assert.True(Active(uiGameOper.Self, "objOper/btnTing"));
            Press(uiGameOper.Self.gameObject, "sm_ting_click");
            Assert.Equal(MjColor.unclick, Mine(10).PaiColor);
            Hover(5, true);
            Assert.True(Active(uiGameOper.Self, "objTing"));
            Assert.Equal("1(2) 33(2)", uiGameOper.Self.transform.Find("objTing/txtTing").GetComponent<UILabel>().text);
            Hover(5, false);
            Assert.False(Active(uiGameOper.Self, "objTing"));
        }

        [Fact]
        public void OthersOperationsShowOnTheTable()
        {
            Deal(0, 10, 12, 14, 16, 18, 19, 21, 23, 25, 27, 28, 30, 32);   // claims nothing
            Op(2, PaiOper.OPER_CHUPAI, 5);
            Assert.Equal(new byte[] { 5 }, Discards(2));
            Op(1, PaiOper.OPER_PENG, 5, 1);
            Assert.Equal(new byte[] { 5, 5, 5 }, Sets(1));
            Assert.Empty(Discards(2));
            Op(1, PaiOper.OPER_CHUPAI, 6);
            Op(3, PaiOper.OPER_MGANG, 6, 1);
            Assert.Equal(new byte[] { 6, 6, 6, 6 }, Sets(3));
            Assert.Empty(Discards(1));
            Op(2, PaiOper.OPER_AGANG, 7);
            Assert.Equal(new byte[] { 100, 100, 100, 100 }, Sets(2));
            Op(1, PaiOper.OPER_BGANG, 5);
            Assert.Equal(new byte[] { 5, 5, 5, 5 }, Sets(1));
            Op(2, PaiOper.OPER_PIZI, 3);
            Op(3, PaiOper.OPER_LAIZIG, 4);
            Op(1, PaiOper.OPER_BUHUA, 2);
            Assert.Equal(new[] { "", "2", "3", "4" }, Enumerable.Range(0, 4).Select(i => string.Join(" ", Flowers(i))));

            Op(3, PaiOper.OPER_CHUPAI, 1);
            Op(1, PaiOper.OPER_ZHAHU, 1);                      // a false win takes nothing
            Assert.Equal(new byte[] { 1 }, Discards(3));
            Op(2, PaiOper.OPER_HU, 1);                         // OPPOSITE wins on LEFT's discard
            Assert.Empty(Discards(3));
            Assert.Equal(1, Hands.GetPlayerPai(2)[0]);
            Assert.Equal(new[] { false, false, true, false }, GameRun.Self.currDeskData.HaveHupai);
        }

        [Fact]
        public void PongOfferedPressedAndSentPassSentAtOnce()
        {
            Deal(0, 10, 10, 10, 11, 12, 13, 19, 20, 21, 28, 28, 30, 31);
            Op(2, PaiOper.OPER_CHUPAI, 5);                     // nothing fits
            Assert.Equal(Frame(0, PaiOper.OPER_GUO, 5), Sent());
            Assert.Equal("", Options());
            Assert.False(uiDaojishi.Self.gameObject.activeSelf);

            Op(3, PaiOper.OPER_CHUPAI, 28);
            Assert.Equal("碰 28", Options());
            Assert.True(uiDaojishi.Self.gameObject.activeSelf);
            PressOption();
            Assert.Equal(Frame(0, PaiOper.OPER_PENG, 28), Sent());
            Assert.Equal("", Options());
            Assert.False(uiDaojishi.Self.gameObject.activeSelf);
            Op(0, PaiOper.OPER_PENG, 28, 1);
            Assert.Equal(new byte[] { 28, 28, 28 }, Sets(0));
            Assert.Empty(Discards(3));
            Assert.Null(Mine(28));
        }

        [Fact]
        public void SelfDrawnWinIsAskedAndOfferedOnlyWithAScore()
        {
            Deal(0, 10, 11, 12, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33);
            Draw(0, 33);
            Assert.Equal(new byte[] { 0, 0 }, Scene.Sent(4, 22).Fields);
            Scene.Send(4, 22, (byte)0, (byte)33, 10L, 0L, 0L);
            Assert.DoesNotContain("胡", Options());
            Scene.Send(4, 22, (byte)0, (byte)33, 10L, 0L, 20L);
            Assert.Equal("胡 33", Options());
            PressOption();
            Assert.Equal(Frame(0, PaiOper.OPER_HU, 33), Sent());
        }

        [Fact]
        public void RobbingAKongAndWinningOnTheLastTile()
        {
            Deal(0, 10, 11, 12, 19, 19, 19, 5, 6, 7, 33, 33, 29, 30);   // waits on 28 and 31
            Op(2, PaiOper.OPER_CHUPAI, 31);
            Assert.Equal("胡 31", Options());
            Press(uiGameOper.Self.gameObject, "sm_guo_click");
            Assert.Equal(Frame(0, PaiOper.OPER_GUO, 31), Sent());
            Op(1, PaiOper.OPER_PENG, 31, 1);
            Op(1, PaiOper.OPER_CHUPAI, 1);
            Assert.Equal(Frame(0, PaiOper.OPER_GUO, 1), Sent());
            Op(1, PaiOper.OPER_BGANG, 31);                     // added kong: robbed
            Assert.Equal("胡 31", Options());
            Press(uiGameOper.Self.gameObject, "sm_guo_click");
            Assert.Equal(Frame(0, PaiOper.OPER_GUO, 31), Sent());

            Draw(0, 28, PaiOper.OPER_HAIDILAO);
            Assert.Equal("胡 28", Options());
            Mine(5).gameObject.SendMessage("OnClick");          // the hand is closed
            Assert.Null(server.WaitFor(4, 21, 200));
            PressOption();
            Assert.Equal(Frame(0, PaiOper.OPER_HU, 28), Sent());
        }

        [Fact]
        public void CountdownExpiryThenHostedModeAfterTwoMisses()
        {
            Deal(0, 10, 10, 10, 11, 12, 13, 19, 20, 21, 28, 28, 30, 31);
            Op(3, PaiOper.OPER_CHUPAI, 28);                    // a pong offered and missed: passed
            Assert.Equal(Frame(0, PaiOper.OPER_GUO, 28), Sent());
            Assert.False(Active(uiMainOper.Self, "btnAuto"));
            Draw(0, 5);                                         // my turn missed: a tile is played
            Assert.Equal(Frame(0, PaiOper.OPER_CHUPAI, 5), Sent());
            Assert.Equal(new byte[] { 5 }, Discards(0));
            Assert.True(Active(uiMainOper.Self, "btnAuto"));
            Op(0, PaiOper.OPER_CHUPAI, 5);

            Draw(0, 6);                                         // hosted: played after a second
            FrameLoop.Run(0.8f);
            Assert.Equal(Frame(0, PaiOper.OPER_CHUPAI, 6), server.WaitFor(4, 21, 200).Fields);
            Op(0, PaiOper.OPER_CHUPAI, 6);
            Press(uiMainOper.Self.gameObject, "sm_auto_click");
            Assert.False(Active(uiMainOper.Self, "btnAuto"));
            Draw(0, 7);
            FrameLoop.Run(2f);
            Assert.Null(server.WaitFor(4, 21, 200));
            uiDaojishi.Self.ShowOperAddTime(10f);               // the running 8 s countdown gets 10 s more
            FrameLoop.Run(6f);
            Assert.Null(server.WaitFor(4, 21, 200));
        }
    }
}
