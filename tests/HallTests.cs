/*
 * Drives the hall and table flow through the whole scene. xUnit makes a new instance for each
 * test, so the constructor gives every test a freshly built scene. Server messages go in through
 * Scene.Send as a command, a subcommand and field values. Simulated time is advanced with
 * FrameLoop. Checks then read interface objects found by path, desk data, and the fields of what
 * the client sent back through Scene.Sent.
 */
using System;
using System.Collections.Generic;
using info.soldavo.anqing.mj;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Hall messages, the deal, the stake and the draw, through the scene and the server's frames.
    public class HallTests
    {
        public HallTests() { Scene.Build(); }

        /// <summary>
        /// The path is split at each slash and searched child by child, as Transform.Find does,
        /// starting from the root component's transform.
        /// </summary>
        static GameObject Obj(Component root, string path) { return root.transform.Find(path).gameObject; }
        static string Text(Component root, string path) { return Obj(root, path).GetComponent<UILabel>().text; }
        /// <summary>
        /// The fields of the client's command 4, subcommand 1 message as Scene.Sent gives it; the
        /// ready and leave tests compare these bytes.
        /// </summary>
        static byte[] Sent41() { return Scene.Sent(4, 1).Fields; }

        /// <summary>
        /// Hand reads the tiles shown for one seat. Wall uses seat -1 to count what is still on the
        /// desk wall.
        /// </summary>
        static List<byte> Hand(int seat) { return Program.Visible(GameRun.Self.GetComponent<HandsPai>(), seat); }
        static int Wall() { return Program.Visible(GameRun.Self.GetComponent<DeskPai>(), -1).Count; }

        static void Item(int itemid, int num, int user, int target, int coinval)
        {
            // The 2/75 fields are item id, count, 0, user, target, 0, coin value and 0, in that
            // order.
            Scene.Send(2, 75, itemid, num, 0, user, target, 0, coinval, 0);
        }

        [Fact]
        public void ItemEffectDoublingAndMuting()
        {
            Scene.Seat(0);
            // With me at seat 0, item 3 with count 2 for user 102 is expected to double index 1
            // only, so 102 holds the seat to my right.
            Item(3, 2, 102, 0, 0);
            Assert.Equal(new[] { 1, 2, 1, 1 }, GameRun.Self.currDeskData.JiaBeiVal);
            Item(4, 1, 104, 102, 0);                            // someone else muted: my chat stays
            Assert.True(Obj(UIFrmGameChat.Self, "btnChat").activeSelf);
            // Muting target 101, which is me at seat 0, hides my chat button. The text names 103
            // as p2, and 103's item mark appears on the opposite panel.
            Item(4, 1, 103, 101, 0);
            Assert.False(Obj(UIFrmGameChat.Self, "btnChat").activeSelf);
            Assert.Equal("禁言: p2", Text(UIFrmGameChat.Self, "txtNoChat"));
            Assert.True(Obj(uiEffObj.Self, "UserEffOpposite/imgItem").activeSelf);
            // Each floating score is expected on the target's panel. Target 104 shows +50 on the
            // left and target 102 shows -20 on the right, after 1.1 s of animation.
            Item(5, 1, 102, 104, 50);
            Item(6, 1, 104, 102, -20);
            FrameLoop.Run(1.1f);
            Assert.True(Obj(uiEffObj.Self, "UserEffLeft/piaofen").activeSelf);
            Assert.Equal("+50", Text(uiEffObj.Self, "UserEffLeft/piaofen"));
            Assert.Equal("-20", Text(uiEffObj.Self, "UserEffRight/piaofen"));
        }

        [Fact]
        public void PlayersShownOneLeavesRoomChangeHidesPanels()
        {
            Scene.Seat(0, 1, 4321);
            Assert.Equal("p1", Text(uiUserinfo.Self, "UserRight/txtNick"));
            Assert.Equal("5000", Text(uiUserinfo.Self, "UserRight/txtCoin"));
            // A 3/3 message for user 103, with the name p2 padded to 32 bytes, takes down only the
            // opposite panel, while the other three stay up.
            Scene.Send(3, 3, (byte)21, (byte)2, 103, GameServer.Fixed("p2", 32), 5000L, (byte)0, 7, (byte)0, 1, 0, 0);
            Assert.Equal(new[] { true, true, false, true },
                Array.ConvertAll(new[] { "UserMine", "UserRight", "UserOpposite", "UserLeft" }, s => Obj(uiUserinfo.Self, s).activeSelf));

            Scene.Send(3, 4, (byte)1, 0);                       // tips and ready panel up
            uiDaojishi.Self.ShowOper(1, 8f);
            GameObject[] panels = { Obj(uiMainOper.Self, "btnReady"), uiDaojishi.Self.gameObject, UIManage.Self.GetFrm<UIFrmTips>().gameObject };
            Scene.Send(2, 11, 0, 2, 2, (byte)0, 0);             // refused: nothing changes
            Assert.All(panels, p => Assert.True(p.activeSelf));
            Assert.Equal(0, Room.currRoomInfo.roomIndex);
            // The same message with 1 as its first field hides all three panels and moves
            // roomIndex from 0 to 2.
            Scene.Send(2, 11, 1, 2, 2, (byte)0, 0);
            Assert.All(panels, p => Assert.False(p.activeSelf));
            Assert.Equal(2, Room.currRoomInfo.roomIndex);
        }

        [Fact]
        public void ReadyBothWaysAndDeskEvents()
        {
            Scene.Seat(2, 1, 4321);
            GameObject ready = Obj(uiMainOper.Self, "btnReady"), tips = UIManage.Self.GetFrm<UIFrmTips>().gameObject;
            // Players is indexed from my seat. With me at site 2, site 3 lands at index 1, just as
            // site 1 does with me at site 0 in the last test.
            Scene.Send(4, 1, (byte)3, (byte)20);
            Assert.Equal(20, Desk.Players[1].State);
            Scene.Send(3, 4, (byte)4, 0);
            Assert.True(ready.activeSelf);
            // Clicking ready is expected to send 4/1 with field 20 and to hide the button.
            uiMainOper.Self.gameObject.SendMessage("sm_ready_click");
            Assert.Equal(new byte[] { 20 }, Sent41());
            Assert.False(ready.activeSelf);
            Scene.Send(3, 4, (byte)1, 0);
            Assert.True(tips.activeSelf && ready.activeSelf);
            // The tips text is expected to carry the 4321 passed to Seat.
            Assert.Contains("4321", Text(tips.GetComponent<UIFrmTips>(), "lbTips"));
            Scene.Send(3, 4, (byte)2, 0);
            // After the 3/4 message with 2, the last 4/1 still carries 20 and the tips are gone.
            Assert.Equal(new byte[] { 20 }, Sent41());
            Assert.False(tips.activeSelf);
            Scene.Send(3, 4, (byte)5, 0);
            Assert.False(ready.activeSelf);
            Scene.Send(4, 1, (byte)2, (byte)20);                // I am ready: leaving hangs up first
            uiBtnFunction.Self.gameObject.SendMessage("sm_btnBack_click");
            Assert.Equal(new byte[] { 10 }, Sent41());
        }

        [Fact]
        public void BuyInAndBonusPointsRoundTrip()
        {
            Scene.Seat(0);
            UIShanghuopiaofen sh = UIShanghuopiaofen.Self;
            // A 4/9 message is a phase byte, a count of 4, then one three-byte entry per site. The
            // expected labels follow the second and third bytes of each entry.
            Scene.Send(4, 9, (byte)0, (byte)4, (byte)0, (byte)1, (byte)0, (byte)1, (byte)1, (byte)0, (byte)2, (byte)1, (byte)0, (byte)3, (byte)1, (byte)0);
            Assert.True(uiGameBegin.Self.gameObject.activeSelf);
            Assert.False(sh.objShanghuo.activeSelf);
            // The buy panel and the countdown are expected only after the game-begin display, so
            // 7.1 s pass before they are checked.
            FrameLoop.Run(7.1f);
            Assert.True(sh.objShanghuo.activeSelf && uiDaojishi.Self.gameObject.activeSelf);
            sh.gameObject.SendMessage("Mai_OnClick");
            // The buy click answers in phase 0 with 0, 1, 0. The phase-1 result that follows is
            // answered with 1, 0, 0.
            Assert.Equal(new byte[] { 0, 1, 0 }, Scene.Sent(4, 9).Fields);
            Assert.False(sh.objShanghuo.activeSelf || uiDaojishi.Self.gameObject.activeSelf);

            Scene.Send(4, 9, (byte)1, (byte)4, (byte)0, (byte)1, (byte)0, (byte)1, (byte)0, (byte)0, (byte)2, (byte)1, (byte)0, (byte)3, (byte)0, (byte)0);
            FrameLoop.Run(0.1f);
            // Sites whose entry has 1 as its second byte get 买; the entries for sites 1 and 3,
            // with 0 there, stay blank.
            Assert.Equal("买", sh.lbshanghuo[0].text);
            Assert.Equal(new byte[] { 1, 0, 0 }, Scene.Sent(4, 9).Fields);
            Assert.Equal(new[] { "买", "", "买", "" }, Array.ConvertAll(sh.shanghuoflag, l => l.text));

            Scene.Send(4, 9, (byte)2, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0);
            FrameLoop.Frame();
            Assert.True(sh.objPiaofen.activeSelf && uiDaojishi.Self.gameObject.activeSelf);
            sh.gameObject.SendMessage("Piao1fen_OnClick");
            // Choosing one point sends phase 2 with a final 1. The phase-3 result then shows +1
            // and +2 from the third bytes of sites 0 and 2.
            Assert.Equal(new byte[] { 2, 0, 1 }, Scene.Sent(4, 9).Fields);
            Assert.False(sh.objPiaofen.activeSelf);

            Scene.Send(4, 9, (byte)3, (byte)4, (byte)0, (byte)1, (byte)1, (byte)1, (byte)0, (byte)0, (byte)2, (byte)1, (byte)2, (byte)3, (byte)0, (byte)0);
            FrameLoop.Run(0.1f);
            Assert.Equal("飘1分", sh.lbpiaofen[0].text);
            Assert.Equal(new byte[] { 3, 0, 0 }, Scene.Sent(4, 9).Fields);
            Assert.Equal(new[] { "+1", "", "+2", "" }, Array.ConvertAll(sh.piaofenflag, l => l.text));
        }

        [Fact]
        public void DealThirteenTilesSentBackThenSorted()
        {
            byte[] given = { 31, 10, 28, 19, 12, 10, 21, 13, 28, 20, 11, 30, 10 };
            // The client answers the deal with the site id 1 it was given. At first my hand is
            // kept in the order dealt.
            Assert.Equal(new byte[] { 1 }, Scene.Deal(1, given));     // my site id, not my index
            Assert.Equal(given, Hand(0));
            Assert.Equal(new[] { "3", "4" }, Array.ConvertAll(GameRun.Self.transform.Find("Saizi").GetComponentsInChildren<UILabel>(), l => l.text));
            // 13 + 13 + 14 for the other seats plus my 13 makes 53 tiles dealt, so 136 - 53 = 83
            // should be left in the wall.
            Assert.Equal(new[] { 13, 13, 14 }, new[] { Hand(1).Count, Hand(2).Count, Hand(3).Count });
            Assert.Equal(136 - 53, Wall());
            FrameLoop.Run(1.1f);
            // After 1.1 s the hand is sorted dots first, then bamboos, then characters, each in
            // rising order: 28 28 30 31, 19 20 21, 10 10 10 11 12 13.
            Assert.Equal(new byte[] { 28, 28, 30, 31, 19, 20, 21, 10, 10, 10, 11, 12, 13 }, Hand(0));
        }

        [Fact]
        public void StakeShownAfterItsAnimation()
        {
            Scene.Seat(0);
            // The expected stake of 20 comes from a message whose first two fields are 2 and 10.
            // It is shown in the animation text first and in txtCurrShow after 0.6 s.
            Scene.Send(4, 12, 2, 10, 0, 0);
            Assert.Equal(20, GameRun.Self.currDeskData.DeskDijin);
            Assert.Equal("本局底金：20", Text(uiBtnFunction.Self, "txtAni"));
            Assert.False(Obj(uiBtnFunction.Self, "txtCurrShow").activeSelf);
            FrameLoop.Run(0.6f);
            Assert.False(Obj(uiBtnFunction.Self, "txtAni").activeSelf);
            Assert.True(Obj(uiBtnFunction.Self, "txtCurrShow").activeSelf);
            Assert.Equal("20", Text(uiBtnFunction.Self, "txtCurrShow"));
        }

        [Fact]
        public void MyDrawFillsSlot0OffersKongAndCountsDown()
        {
            Scene.Deal(0, 10, 10, 10, 11, 12, 13, 19, 20, 21, 28, 28, 30, 31);
            FrameLoop.Run(1.1f);
            int wall = Wall();
            // Drawing 10 puts it in slot 0 and makes 14 tiles. It takes one tile from the wall,
            // shows 79 as the count left, and, with three 10s already held, offers a concealed
            // kong of 10.
            Scene.Send(4, 20, (byte)0, 0, (byte)10, 79);
            FrameLoop.Run(0.3f);
            List<byte> hand = GameRun.Self.GetComponent<HandsPai>().GetPlayerPai(0);
            Assert.Equal(10, hand[0]);
            Assert.Equal(14, hand.FindAll(v => v != 0).Count);
            Assert.Equal(wall - 1, Wall());
            Assert.Equal("79", GameRun.Self.transform.Find("DeskSeat/txtLeft").GetComponent<UILabel>().text);
            Assert.Equal("暗杠 10", Text(uiGameOper.Self, "objOper/OperBtn0/txtName"));
            Assert.True(uiDaojishi.Self.gameObject.activeSelf);
        }

        [Fact]
        public void Msg4_8And4_48ReadInStep()
        {
            Scene.Seat(0);
            var got = new List<MessageDate>();
            // The filter keeps subcommands 8 and 48, the two whose remainder on division by 40 is
            // 8. The handler stays attached to the static event for the rest of the run.
            MessageLogic.event_MessageArrivaled += m => { if (m.MessageCmd == 4 && m.MessageSCmd % 40 == 8) got.Add(m); };
            Scene.Send(4, 8, (byte)0, (byte)8, (byte)8, (byte)8);
            Scene.Send(4, 48, (byte)0, 10, 2, 0, (byte)3, (byte)1, (byte)2, 0L, 0L, 0L, (byte)2, (byte)10, (byte)11);
            // The 4/1 message that follows still sets Players[1], which shows that the two
            // messages before it did not leave the reader out of step.
            Scene.Send(4, 1, (byte)1, (byte)20);
            Assert.Equal(20, Desk.Players[1].State);
            Assert.Equal(2, got.Count);
            // Every kept message must be read to its end, so one more ReadByte is expected to
            // throw.
            Assert.All(got, m => Assert.Throws<ArgumentOutOfRangeException>(() => m.ReadByte()));   // each read to its end
        }
    }
}
