/*
 * Holds the shared state of one table: wild tile values, dice, stakes, whose turn it is and which
 * operation is current, the banker, per-seat settings, who has won, the tiles left and the game
 * state. Init returns it to start values between hands; 255 means no seat and 1 is the neutral
 * multiplier, while the three countdowns and rec4_100Cmd keep whatever they hold.
 */
using System.Collections.Generic;

public class DeskData
{
    public  byte                LaiziPi;                // 赖子牌值
    public  List<byte>          LaiziArr=new List<byte>();
    public  List<byte>          GangArr=new List<byte>();
    public byte[] SaiziArr;                 // 骰子个数
    public byte rec4_100Cmd;
    public int                  CaifuPower=1;           // 财富倍数
    public int                  DeskDijin=1;            // 底金
    /// <summary>
    /// 255 is the no-player value that Init restores; real seat values index the four-element
    /// per-seat arrays below, so they must be 0-3.
    /// </summary>
    public byte                 CurrPlayerIndex=255;    // 当前抓牌的玩家
    public byte                 CurrPlayerSeat=255;     // 当前抓牌的玩家
    public PaiOper              CurrOper=PaiOper.OPER_NULL; // 当前操作
    public byte                 CurrZhuangIndex=255;    // 当前庄家
    public byte                 CurrPaiVal;             // 当前牌值
    public byte[]               DingQueArr=new byte[4]{0,0,0,0};      // 玩家的定缺
    public List<byte>           BugangPaiNoFen = new List<byte>();  //补杠牌
    public byte                 dapaidaojishi=8;    // 打牌倒计时
    public byte                 chipenggangdaojishi=8;// 吃碰杠倒计时
    public byte                 fenxiangdaojishi=8;//  倒计时
    public int[]                JiaBeiVal=new int[4]{1,1,1,1}; // 胡牌加倍
    public int[]                JinYan=new int[4]{0,0,0,0};    // 禁言记录
    public bool                 FlgNeedGuoZhuang;       // 是否需要过庄
    public int                  LastHuFanShu;           // 最后牌胡牌的番数
    public bool[]               HaveHupai=new bool[4]{false,false,false,false};
    public int                  DeskLeftPai;
    public int                  CurrGameState;
    

    // 初始化数据
    public void Init()
    {
        LaiziPi=0;
        // SaiziArr becomes null, so readers must check it before the dice are set again.
        SaiziArr=null;
        LaiziArr.Clear();
        GangArr.Clear();
        CaifuPower=1;
        DeskDijin=1;
        CurrPlayerIndex=255;
        CurrPlayerSeat = 255;
        CurrOper = PaiOper.OPER_NULL;
        CurrPaiVal=0;
        CurrZhuangIndex=255;
        // These arrays are replaced by new ones rather than zeroed in place, so any reference kept
        // to an old array keeps the old values.
        DingQueArr = new byte[]{0,0,0,0};
        JiaBeiVal=new int[]{1,1,1,1};
        JinYan = new int[]{0,0,0,0};
        FlgNeedGuoZhuang = false;
        LastHuFanShu = 0;
        BugangPaiNoFen.Clear();
        DeskLeftPai = 0;
        // Every hand starts in the DESK_WAITZG state.
        CurrGameState = (int)DeskOper.DESK_WAITZG;
        HaveHupai = new bool[]{false,false,false,false};
    }
}
