/*
 * Keeps one lazily created tally of the day's rounds, the local seat's operations and its wins.
 * Every entry point first calls checkDay, which zeroes all counts when today's date differs from
 * the stored day, so counts never carry over into a new day.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 每日任务: tallies the local player's rounds, operations and wins of the day.
/// </summary>
public class DayTaskWWW
{
    private static DayTaskWWW self = null;
    public static DayTaskWWW Self
    {
        get
        {
            if (self == null)
                self = new DayTaskWWW();
            return self;
        }
    }

    public DateTime day = DateTime.Today;
    public int rounds;      // 局数
    public int wins;        // 胡牌数
    public Dictionary<PaiOper, int> opers = new Dictionary<PaiOper, int>(); // 操作次数

    // 换天清零
    private void checkDay()
    {
        if (day != DateTime.Today)
        {
            day = DateTime.Today;
            rounds = 0;
            wins = 0;
            opers.Clear();
        }
    }

    public void Begin()
    {
        checkDay();
        rounds++;
    }

    public void Oper(byte playerIndex, PaiOper oper, byte pai)
    {
        checkDay();
        if (playerIndex != 0)
            return;
        int n;
        // TryGetValue leaves n at 0 for an operation not yet seen, so the first one stores 1.
        opers.TryGetValue(oper, out n);
        opers[oper] = n + 1;
    }

    public void Suanfen(SuanfenRet sf)
    {
        checkDay();
        if (!sf.isHuangzhuang && sf.WinnerIndex.Contains(0))
            wins++;
    }
}
