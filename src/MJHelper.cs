/*
 * Tracks the local seat's tiles and works out its legal moves. Oper and Re_Oper count table tiles
 * into seen, and for the local seat Oper also takes them out of the hand. After a draw the caller
 * runs CheckOperZimo or CheckOperNoHu, and after another seat's discard CheckOper; each check
 * rebuilds CurrOper from scratch. Winning shapes come from IsHu and Sets, a backtracking search
 * over a count array in which laizi tiles fill any gap.
 */
using System.Collections.Generic;

/// <summary>
/// Rules for the local seat: keeps the hand, its pongs, the laizi and gang tiles and every tile seen on
/// the table, and after each draw or discard puts what the local player may do into CurrOper.
/// A chow's tile is the lowest of its run; winds run in a cycle of four, the dragons 5-7 make a run.
/// </summary>
public class MJHelper
{
    private List<byte> hand = new List<byte>();     // 自己的手牌
    private List<byte> pengs = new List<byte>();    // 自己碰过的牌(可补杠)
    private List<byte> laizi = new List<byte>();    // 赖子: 可当任意牌
    private List<byte> gang = new List<byte>();     // 痞子, [0] 为翻出的那张
    private int[] seen = new int[37];               // 桌上看得到的牌(不含自己手牌)
    public List<PlayerOper> CurrOper = new List<PlayerOper>();

    public void Init()
    {
        hand.Clear();
        pengs.Clear();
        laizi.Clear();
        gang.Clear();
        seen = new int[37];
        CurrOper = new List<PlayerOper>();
    }
    // 发牌
    public void AddPai(List<byte> pais)
    {
        hand = new List<byte>(pais);
    }
    // 摸牌(含杠后补牌、海底捞)
    public void AddPai(PaiOper oper, byte pai)
    {
        // The operation is not used: every draw just joins the hand, and seen is left alone
        // because the hand is counted separately by InHand.
        hand.Add(pai);
    }
    public void SetLaizi(List<byte> laiziArr, List<byte> gangArr)
    {
        laizi = new List<byte>(laiziArr);
        gang = new List<byte>(gangArr);
        if (gang.Count > 0)
        {
            // The flipped tile lies face up on the table, so it counts as seen once.
            seen[gang[0]]++;
        }
    }

    #region 桌上的牌
    /// <summary>
    /// A seat's operation: the tiles it takes from its hand go on the table; for the local seat they
    /// also leave the hand.
    /// </summary>
    public void Oper(byte playerIndex, PaiOper oper, byte pai, byte hold)
    {
        // FromHand leaves out a claimed discard, so a chow or pong adds only the tiles that came
        // from the hand.
        foreach (byte t in FromHand(oper, pai))
        {
            seen[t]++;
            if (playerIndex == 0)
            {
                hand.Remove(t);
            }
        }
        if (playerIndex == 0 && oper == PaiOper.OPER_PENG)
        {
            pengs.Add(pai);
        }
    }
    /// <summary>
    /// One reconnect record: a claim record also stands for the discard it took.
    /// </summary>
    public void Re_Oper(byte playerIndex, PaiOper oper, byte pai, byte x)
    {
        foreach (byte t in FromHand(oper, pai))
        {
            seen[t]++;
        }
        // For claims from OPER_CHI_L to OPER_MGANG in enum order, the taken discard is counted
        // too. For a chow it is the run tile at the variant's position (OPER_CHI_M with pai 10
        // counts 11); otherwise it is pai.
        if (oper >= PaiOper.OPER_CHI_L && oper <= PaiOper.OPER_MGANG)
        {
            seen[oper <= PaiOper.OPER_CHI_R ? Run(pai)[oper - PaiOper.OPER_CHI_L] : pai]++;
        }
    }
    // 重连: 表上的牌已由 Re_Oper 记下，这里只取自己的手牌和碰牌
    public void ReConncet(List<byte>[] dachu, List<byte>[] buhua, List<byte> mypai, List<byte> cpg0, List<PaiOper> cpgoper0)
    {
        hand = new List<byte>(mypai);
        pengs.Clear();
        for (int i = 0; i < cpg0.Count; i++)
        {
            if (cpgoper0[i] == PaiOper.OPER_PENG)
            {
                pengs.Add(cpg0[i]);
            }
        }
    }
    // 还有几张没看到
    public int GetDeskNoShow(byte val)
    {
        return 4 - seen[val] - InHand(val);
    }
    // 手里有几张
    private int InHand(byte val)
    {
        int n = 0;
        foreach (byte t in hand) if (t == val) n++;
        return n;
    }
    // 手里的每种牌各一张, 按先后
    private List<byte> Kinds()
    {
        List<byte> ret = new List<byte>();
        foreach (byte t in hand) if (!ret.Contains(t)) ret.Add(t);
        return ret;
    }
    // 该操作从手里拿出的牌
    private static List<byte> FromHand(PaiOper oper, byte pai)
    {
        List<byte> ret = new List<byte>();
        switch (oper)
        {
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
                ret.AddRange(Run(pai));
                // The chow variant is the index of the claimed tile in the run: OPER_CHI_R with
                // pai 10 takes 10 and 11 from the hand, the discard being 12.
                ret.RemoveAt(oper - PaiOper.OPER_CHI_L);
                break;
            case PaiOper.OPER_PENG: ret.AddRange(new byte[] { pai, pai }); break;
            case PaiOper.OPER_MGANG: ret.AddRange(new byte[] { pai, pai, pai }); break;
            case PaiOper.OPER_AGANG: ret.AddRange(new byte[] { pai, pai, pai, pai }); break;
            case PaiOper.OPER_CHUPAI:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
            case PaiOper.OPER_BUHUA: ret.Add(pai); break;
        }
        return ret;
    }
    #endregion

    #region 检查操作
    // 自摸: 杠、听，胡牌要问服务器(4_22)
    public void CheckOperZimo(byte pai, int left)
    {
        CheckOperNoHu(left);
        // A self-drawn win is only asked for here; OPER_HU is added later by AskHuCallBack when
        // the server answers with a positive zimoFen.
        if (IsHu(hand))
        {
            GameMsg.Self.SendMsg_4_22();
        }
    }
    // 吃碰后: 杠、听，不能胡
    public void CheckOperNoHu(int left)
    {
        CurrOper = new List<PlayerOper>();
        // No kong of any kind is offered once the wall is empty (left 0).
        if (left > 0)
        {
            foreach (byte t in Kinds())
            {
                if (InHand(t) == 4) Add(PaiOper.OPER_AGANG, t);
                if (pengs.Contains(t)) Add(PaiOper.OPER_BGANG, t);
                if (gang.Contains(t)) Add(PaiOper.OPER_PIZI, t);
                if (laizi.Contains(t)) Add(PaiOper.OPER_LAIZIG, t);
            }
        }
        Dictionary<byte, List<byte>> ting = Ting();
        if (ting.Count > 0)
        {
            CurrOper.Add(new PlayerOper { Oper = PaiOper.OPER_TING, tingPaiDic = ting });
        }
    }
    // 别人打出的牌: 吃(只有上家)、碰、明杠、胡
    public void CheckOper(Majiang currDachu, int left)
    {
        CurrOper = new List<PlayerOper>();
        byte pai = currDachu.PaiVal;
        if (currDachu.Owner == (byte)SeatIndex.LEFT)
        {
            for (byte s = 1; s < 37; s++)
            {
                if (!IsRunStart(s)) continue;
                byte[] run = Run(s);
                // A run holding the discard at position k, with its other two tiles in hand, adds
                // OPER_CHI_L + k at the run's first tile. Discard 11 with 10 and 12 in hand gives
                // OPER_CHI_M at 10.
                for (int k = 0; k < 3; k++)
                {
                    if (run[k] == pai && hand.Contains(run[(k + 1) % 3]) && hand.Contains(run[(k + 2) % 3]))
                        Add((PaiOper)((int)PaiOper.OPER_CHI_L + k), s);
                }
            }
        }
        int n = InHand(pai);
        if (n >= 2) Add(PaiOper.OPER_PENG, pai);
        if (n >= 3 && left > 0) Add(PaiOper.OPER_MGANG, pai);
        CheckHu(pai, false);
    }
    // 抢杠胡
    public void CheckOperQG(Majiang pai)
    {
        CurrOper = new List<PlayerOper>();
        CheckHu(pai.PaiVal, false);
    }
    // 海底捞: 最后一张已在手里
    public void CheckHaidinao(byte pai)
    {
        CurrOper = new List<PlayerOper>();
        CheckHu(pai, true);
    }
    // 服务器回复自摸: 有自摸分才可胡
    public void AskHuCallBack(byte huPai, long hujiaoFen, long pingPai, long zimoFen)
    {
        if (zimoFen > 0)
        {
            Add(PaiOper.OPER_HU, huPai);
            uiGameOper.Self.CheckOper(false, huPai);
        }
    }
    private void CheckHu(byte pai, bool inHand)
    {
        List<byte> pais = new List<byte>(hand);
        if (!inHand) pais.Add(pai);
        if (IsHu(pais)) Add(PaiOper.OPER_HU, pai);
    }
    private void Add(PaiOper oper, byte pai)
    {
        CurrOper.Add(new PlayerOper { Oper = oper, Pai = pai });
    }
    #endregion

    #region 牌型
    // 每打出一张能听牌的牌 -> 所听的牌
    private Dictionary<byte, List<byte>> Ting()
    {
        Dictionary<byte, List<byte>> dic = new Dictionary<byte, List<byte>>();
        foreach (byte d in Kinds())
        {
            List<byte> rest = new List<byte>(hand);
            rest.Remove(d);
            List<byte> waits = new List<byte>();
            // For each kind discarded once, every value from 1 to 36 except 8 and 9 is added in
            // turn; those that make IsHu true are the waits for that discard.
            for (byte t = 1; t < 37; t++)
            {
                if (t > 7 && t < 10) continue;
                rest.Add(t);
                if (IsHu(rest)) waits.Add(t);
                rest.RemoveAt(rest.Count - 1);
            }
            if (waits.Count > 0) dic[d] = waits;
        }
        return dic;
    }
    // 四组加一对，或七对; 赖子可当任意牌
    private bool IsHu(List<byte> pais)
    {
        int[] c = new int[37];
        int w = 0;
        foreach (byte t in pais)
        {
            if (laizi.Contains(t)) w++; else c[t]++;
        }
        int odd = 0;
        foreach (int n in c) odd += n % 2;
        // Seven pairs: each value with an odd count needs one wild, so 12 real tiles with two
        // singles plus 2 wilds gives odd 2 <= w 2. A count of four counts as two pairs.
        if (pais.Count == 14 && odd <= w) return true;
        for (int i = 1; i < 37; i++)
        {
            // Tries each value as the pair, filling it with one wild when only one real copy is
            // present; counts are restored before the next try.
            int use = System.Math.Min(c[i], 2);
            if (use == 0 || w < 2 - use) continue;
            c[i] -= use;
            bool ok = Sets(c, w - 2 + use);
            c[i] += use;
            if (ok) return true;
        }
        return w >= 2 && Sets(c, w - 2);
    }
    // 全部拆成刻子或顺子，缺的用赖子补
    private static bool Sets(int[] c, int w)
    {
        // The lowest remaining value must belong to some set, so trying only the sets that contain
        // it still covers every split.
        int i = 1;
        while (i < 37 && c[i] == 0) i++;
        if (i == 37) return true;
        // First as a triplet: up to three real copies, with wilds for the rest; a count of four
        // leaves one copy for the next level.
        int use = System.Math.Min(c[i], 3);
        if (w >= 3 - use)
        {
            c[i] -= use;
            bool ok = Sets(c, w - 3 + use);
            c[i] += use;
            if (ok) return true;
        }
        // The window i-3..i+3 reaches the wind runs that wrap: for i = 1 it tries Run(1) = 1,2,3,
        // Run(3) = 3,4,1 and Run(4) = 4,1,2.
        for (byte s = (byte)System.Math.Max(1, i - 3); s <= i + 3 && s < 37; s++)
        {
            if (!IsRunStart(s)) continue;
            byte[] run = Run(s);
            if (System.Array.IndexOf(run, (byte)i) < 0) continue;
            List<byte> took = new List<byte>();
            foreach (byte t in run) if (c[t] > 0) took.Add(t);
            foreach (byte t in took) c[t]--;
            bool ok = 3 - took.Count <= w && Sets(c, w - 3 + took.Count);
            foreach (byte t in took) c[t]++;
            if (ok) return true;
        }
        return false;
    }
    private static bool IsRunStart(byte s)
    {
        // Runs start at the winds 1-4, whose runs wrap, at the dragon run 5, and at suit ranks 1-7
        // within 10-36: 16 starts 16,17,18, but 17 does not.
        return s <= 5 || s >= 10 && (s - 10) % 9 < 7;
    }
    // 从 s 起的三张: 风牌东南西北循环
    private static byte[] Run(byte s)
    {
        byte b = Next(s);
        return new byte[] { s, b, Next(b) };
    }
    private static byte Next(byte t)
    {
        return (byte)(t <= 4 ? t % 4 + 1 : t + 1);
    }
    #endregion
}
