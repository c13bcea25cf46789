using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Rules of the claim panel (uiGameOper) not reached by the round tests.
    public class TableUiTests
    {
        readonly GameServer server = Scene.Build();

        GameServer.ClientFrame Sent(byte cmd, byte scmd)
        {
            for (int i = 0; i < 50 && !server.HasReceived(cmd, scmd); i++)
                FrameLoop.Frame();
            return server.WaitFor(cmd, scmd, 1000);
        }

        static void Offer(PaiOper oper, byte pai)
        {
            GameRun.Self.mjHelper.CurrOper.Clear();
            if (oper != PaiOper.OPER_NULL)
                GameRun.Self.mjHelper.CurrOper.Add(new PlayerOper { Oper = oper, Pai = pai });
            uiGameOper.Self.CheckOper(true, pai);
        }

        [Fact]
        public void NothingToClaimPassesAtOnce()
        {
            Offer(PaiOper.OPER_NULL, 12);
            Assert.Equal(new byte[] { (byte)PaiOper.OPER_GUO, 12 }, Sent(4, 21).Fields[1..3]);
            Assert.False(uiDaojishi.Self.gameObject.activeSelf);
        }

        [Fact]
        public void OptionButtonSendsItsOperAndTile()
        {
            Offer(PaiOper.OPER_CHI_M, 11);
            var btns = (uiGameOperBtn[])typeof(uiGameOper).GetField("btnOpers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(uiGameOper.Self);
            Assert.True(uiDaojishi.Self.gameObject.activeSelf);
            btns[0].gameObject.SendMessage("OnClick");
            Assert.Equal(new byte[] { (byte)PaiOper.OPER_CHI_M, 11 }, Sent(4, 21).Fields[1..3]);
            Assert.False(btns[0].gameObject.activeInHierarchy);
            Assert.False(uiDaojishi.Self.gameObject.activeSelf);
        }

        [Fact]
        public void ClaimCountdownExpiryPasses()
        {
            Offer(PaiOper.OPER_PENG, 20);
            FrameLoop.Run(9f);
            Assert.Equal(new byte[] { (byte)PaiOper.OPER_GUO, 20 }, Sent(4, 21).Fields[1..3]);
        }
    }
}
