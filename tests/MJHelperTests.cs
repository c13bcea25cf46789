/*
 * Checks MJHelper's hand rules on tile values. The cases cover winning shapes with and without a
 * laizi, claims on another seat's discard, kongs on one's own draw, the ting table and the count
 * of tiles not yet seen. Hands are filled through AddPai. After each Check call, CurrOper holds
 * the offers, compared here as strings of the operation and its tile.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // 10-18 characters, 19-27 bamboos, 28-36 dots, 1-4 winds, 5-7 dragons.
    public class MJHelperTests
    {
        static MJHelper Hand(params byte[] pais)
        {
            MJHelper h = new MJHelper();
            h.AddPai(pais.ToList());
            return h;
        }
        static List<string> Opers(MJHelper h)
        {
            return h.CurrOper.Select(o => o.Oper + " " + o.Pai).ToList();
        }
        static Majiang Tile(byte val, SeatIndex owner)
        {
            // Clones the majiang prefab and sets its value and owner. The owner's seat decides
            // which claims a discard allows.
            Majiang m = ((GameObject)Object.Instantiate(SceneBuilder.Tile("majiang"))).GetComponent<Majiang>();
            m.PaiVal = val;
            m.Owner = (byte)owner;
            return m;
        }

        [Theory]
        [InlineData(true, 0, new byte[] { 10, 11, 12, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33, 33 })]
        [InlineData(false, 0, new byte[] { 10, 11, 13, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33, 33 })]
        [InlineData(false, 0, new byte[] { 17, 18, 19, 28, 28, 28, 29, 30, 31, 5, 6, 7, 1, 1 })]   // no run across suits
        [InlineData(true, 0, new byte[] { 3, 4, 1, 10, 11, 12, 19, 20, 21, 28, 28, 28, 33, 33 })]  // west north east
        [InlineData(false, 0, new byte[] { 4, 5, 6, 10, 11, 12, 19, 20, 21, 28, 28, 28, 33, 33 })]  // winds and dragons don't mix
        [InlineData(true, 0, new byte[] { 10, 10, 12, 12, 20, 20, 25, 25, 1, 1, 6, 6, 36, 36 })]    // seven pairs
        [InlineData(false, 0, new byte[] { 10, 10, 12, 12, 20, 20, 25, 25, 1, 1, 6, 6, 36, 35 })]
        [InlineData(true, 36, new byte[] { 10, 11, 36, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33, 33 })]  // laizi fills a run
        [InlineData(true, 36, new byte[] { 10, 11, 12, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33, 36 })]  // laizi fills the pair
        public void WinningHands(bool wins, byte laizi, byte[] pais)
        {
            MJHelper h = Hand(pais);
            h.SetLaizi(laizi > 0 ? new List<byte> { laizi } : new List<byte>(), new List<byte>());
            // The fourteenth tile is passed in as the tile just taken. The first row wins with
            // runs 10 11 12, 28 29 30 and 5 6 7, a triple of 19 and a pair of 33; changing 12 to
            // 13 breaks the first run.
            h.CheckHaidinao(pais[13]);
            Assert.Equal(wins, h.CurrOper.Any(o => o.Oper == PaiOper.OPER_HU));
        }

        [Fact]
        public void ClaimsOnADiscard()
        {
            MJHelper h = Hand(11, 12, 14, 15, 13, 13, 13, 3, 4, 19, 23, 27, 30);
            h.CheckOper(Tile(13, SeatIndex.LEFT), 50);
            // Every run is named by its lowest tile. With 11 12 14 15 in hand, a 13 makes 11-13
            // (R), 12-14 (M) and 13-15 (L), and the three held 13s allow both peng and kong.
            Assert.Equal(new[] { "OPER_CHI_R 11", "OPER_CHI_M 12", "OPER_CHI_L 13", "OPER_PENG 13", "OPER_MGANG 13" }, Opers(h));
            h.CheckOper(Tile(13, SeatIndex.RIGHT), 0);
            // From the right seat, with no tiles left, only the peng remains.
            Assert.Equal(new[] { "OPER_PENG 13" }, Opers(h));
            h.CheckOper(Tile(1, SeatIndex.LEFT), 50);           // west north + east: run from west
            Assert.Equal(new[] { "OPER_CHI_R 3" }, Opers(h));
            h = Hand(10, 11, 12, 19, 19, 19, 28, 29, 30, 5, 6, 7, 33);
            h.CheckOper(Tile(33, SeatIndex.OPPOSITE), 50);
            Assert.Equal(new[] { "OPER_HU 33" }, Opers(h));
        }

        [Fact]
        public void KongsOnOwnTurn()
        {
            MJHelper h = Hand(10, 10, 10, 10, 20, 20, 30, 5, 6, 33, 34, 2, 3);
            h.SetLaizi(new List<byte> { 33 }, new List<byte> { 34 });
            h.Oper(0, PaiOper.OPER_PENG, 20, 1);
            h.Oper(0, PaiOper.OPER_CHUPAI, 30, 0);
            h.AddPai(PaiOper.OPER_NULL, 20);
            h.CheckOperZimo(20, 50);
            // Four 10s give a concealed kong, 33 and 34 are offered as laizi and pizi, and the
            // drawn 20 adds to the earlier peng of 20.
            Assert.Equal(new[] { "OPER_AGANG 10", "OPER_LAIZIG 33", "OPER_PIZI 34", "OPER_BGANG 20" }, Opers(h));
            h.CheckOperZimo(20, 0);                             // no tile left to replace a kong
            Assert.Empty(h.CurrOper);
        }

        [Fact]
        public void TingDictionary()
        {
            MJHelper h = Hand(10, 11, 12, 19, 20, 21, 28, 29, 30, 1, 1, 33, 34, 36);
            h.CheckOperNoHu(50);
            PlayerOper ting = Assert.Single(h.CurrOper);
            Assert.Equal(PaiOper.OPER_TING, ting.Oper);
            // Discarding 33 leaves 34 36 waiting on 35. Discarding 36 leaves 33 34 waiting on 32
            // or 35. No other discard gives a wait.
            Assert.Equal(new[] { "33:35", "36:32,35" }, ting.tingPaiDic.Select(kv => kv.Key + ":" + string.Join(",", kv.Value)).OrderBy(s => s));
        }

        [Fact]
        public void DeskNoShowCountsWhatIsSeen()
        {
            MJHelper h = Hand(20, 20, 25, 10, 14, 16, 18, 22, 24, 27, 29, 31, 33);
            h.SetLaizi(new List<byte> { 35 }, new List<byte> { 34 });   // 34 turned over
            h.Oper(1, PaiOper.OPER_CHUPAI, 20, 0);
            h.Oper(0, PaiOper.OPER_PENG, 20, 1);
            h.Oper(2, PaiOper.OPER_CHUPAI, 25, 0);
            h.Oper(3, PaiOper.OPER_PENG, 25, 1);
            h.Oper(1, PaiOper.OPER_CHUPAI, 13, 0);
            h.Oper(2, PaiOper.OPER_CHI_R, 11, 1);
            // Each tile has four copies. For 20, two in hand and one discard are seen, leaving 1.
            // For 25, one in hand, the discard and the two peng tiles make four, leaving 0. The
            // chi of 13 shows 12 once, and 13 counts once. The turned 34 counts once.
            Assert.Equal(new[] { 1, 0, 3, 3, 3 }, new byte[] { 20, 25, 12, 13, 34 }.Select(h.GetDeskNoShow));
            h = Hand(20);                                        // reconnect records: the claim holds the discard
            h.Re_Oper(3, PaiOper.OPER_PENG, 25, 0);
            h.Re_Oper(1, PaiOper.OPER_CHI_M, 11, 0);
            // Here the peng of 25 shows three copies, leaving 1. CHI_M 11 shows 11 12 13 once
            // each, leaving 3 of each.
            Assert.Equal(new[] { 1, 3, 3, 3 }, new byte[] { 25, 11, 12, 13 }.Select(h.GetDeskNoShow));
        }
    }
}
