/*
 * Turns the winning-hand bit fields for one win into display data. Names go to huname, fan texts
 * to hufanshu, additive fans to jiafanshu and multipliers to chengfanshu, and HuPaiTyp, huway and
 * daigen are set. Init reads the hand pattern from hutype0 and the status, flush, dragon, root and
 * heavenly or earthly bits from hutype1. It picks at most one main pattern entry, then totals
 * zongfanshu by first adding jiafanshu and then multiplying by chengfanshu. GetHuName joins the
 * names, the root count and the win way into one line.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHuRet
{
	// 胡牌套路
	private const long HFO_WIN     = 0x00008000;				// 已胡
	private const long HFO_QIDUI   = 0x00000080;				// 七对
	private const long HFO_PPH     = 0x00000004;				// 碰碰胡
	private const long HFO_PH      = 0x00000001;				// 普通胡(平胡)

	// 胡牌状态
	private const long YINGHU     = 0x80000000;				// 硬胡
	private const long ZIMO       = 0x40000000;				// 自摸胡
	private const long DIANPAO    = 0x20000000;				// 点炮胡
	private const long GANGKAI    = 0x10000000;				// 杆上开花
	private const long HAIDILAO   = 0x08000000;				// 海底捞月
	private const long QIANGGANG  = 0x04000000;				// 抢杆胡
	private const long BUHUA      = 0x02000000;				// 补花
	private const long MENQING    = 0x01000000;

	private const long HFO_19	  = 0x00800000;				// 全带19
	private const long HFO_JYS    = 0x00400000;				// 将一色
	private const long LONG1	  = 0x00200000;				// 暗杠
	private const long LONG2	  = 0x00100000;				// 暗杠
	private const long LONG3	  = 0x00080000;				// 暗杠
	private const long GENG1	  = 0x00040000;				// 明根
	private const long GENG2	  = 0x00020000;				// 明根
	private const long GENG3	  = 0x00010000;				// 明根
	/// <summary>
	/// Each bit is tested against its own argument: TIAN_HU shares 0x8000 with HFO_WIN, and HFO_QYS
	/// shares 1 with HFO_PH, but the first of each pair is read from hutype1 and the second from
	/// hutype0.
	/// </summary>
	private const long TIAN_HU    = 0x00008000;				// 天胡
	private const long DI_HU      = 0x00004000;				// 地胡

	private const long GANGPAO    = 0x2000;
	private const long HFO_QYS	  = 0x00000001;				// 清一色

    public  int             fangjiandijin;
    public  int             caifubeilv;
    public  byte            losecount = 0;
    public  byte            daigen;
    /// <summary>
    /// -1 until Init picks a pattern; the value 0 is shared by several patterns.
    /// </summary>
    public int              HuPaiTyp=-1;
    public  string[]        userNames = new string[4];
	public	int				winfan=0;
	public  int             zongfanshu = 0;
    public int              huway=1;                        // 胡牌方式 1胡别人，2自摸，3杠开，4杠跑，5抢杠
	public	List<string>			huname = new List<string>();
    public List<string>     hufanshu = new List<string>();  // 胡牌番数
	public	List<int>				jiafanshu = new List<int>();
	public	List<int>				chengfanshu = new List<int>();
	


	public string GetHuName()
	{
		
		// Each non-empty name gets a leading space and the final Trim drops the first one, so
		// names A and B with huway 2 give "A B" and then the self-draw text; huway 1 adds no
		// suffix.
		string tmp=string.Empty;
		foreach(string nm in huname)
		{
			if(!nm.Equals(string.Empty)){
				tmp+=" "+nm;
			}
		}
        if(daigen > 0)
        {
            tmp += string.Format(GameString.cnString.sf_daigen, daigen);
        }
        if (huway==2)
        {
            tmp += " " + GameString.cnString.Sf_zimo;
        }
        else if(huway==3)
        {
            tmp += " " + GameString.cnString.sf_gangkai;
        }
        else if (huway == 4)
        {
            tmp += " " + GameString.cnString.sf_gangpao;
        }
        else if (huway == 5)
        {
            tmp += " " + GameString.cnString.Hu_QiangGang;
        }
        tmp = tmp.Trim();
        return tmp;
	}
    /// <summary>
    /// 结算信息
    /// </summary>
    /// <param name="hutype0"></param>
    /// <param name="hutype1"></param>
    /// <param name="hutype2"></param>
	public void Init(long hutype0, long hutype1,long hutype2)
	{
		// Only the four lists are cleared; HuPaiTyp, huway, daigen and zongfanshu keep their
		// earlier values unless a branch below sets them.
		huname.Clear();
		hufanshu.Clear();
		jiafanshu.Clear();
		chengfanshu.Clear();
		bool b4=false;
		bool b7=false;
		bool b13=false;
		bool b19 =false;      //19
        bool bjys = false;     //将一色
		byte longcount=0;
		bool bQYS =false;    

        // The checks run PPH, then QIDUI, then WIN, so at most one of b4, b7 and b13 is set.
        if ((hutype0 & HFO_PPH)>0)
		{
			b4=true;
		}
        else if ((hutype0 & HFO_QIDUI) > 0)
		{
			b7=true;
		}
        else if ((hutype0 & HFO_WIN) > 0)
        {
            b13 = true;
        } 
		
		// b19 and bjys exclude each other, and b19 is checked first.
		if((hutype1& HFO_19)>0)
		{
            b19 = true;
		}
        else if ((hutype1 & HFO_JYS) > 0)
        {
            bjys = true;
        }

        // The highest dragon bit wins: LONG3 gives 3 even if LONG1 is also set.
        if ((hutype1 & LONG3) > 0)
        {
            longcount = 3;
        }
        else if ((hutype1 & LONG2) > 0)
        {
            longcount = 2;
        }
        else if ((hutype1 & LONG1) > 0)
        {
            longcount = 1;
        }

        if ((hutype1 & HFO_QYS) > 0)
        {
            bQYS = true;
        }

        // A heavenly or earthly win adds a x4 multiplier rather than additive fan.
        if ((hutype1 & TIAN_HU) > 0)
        {
            HuPaiTyp = 0;
            huname.Add(GameString.cnString.Hu_TianHu);
            hufanshu.Add("x4");
            chengfanshu.Add(4);
        }
        else if ((hutype1 & DI_HU) > 0)
        {
            HuPaiTyp = 0;
            huname.Add(GameString.cnString.Hu_DiHu);
            hufanshu.Add("x4");
            chengfanshu.Add(4);
        }

        // The first set bit in this order decides huway; if none is set, huway keeps its previous
        // value, which is 1 for a new object.
        if ((hutype1 & ZIMO) > 0)
        {
            huway = 2;
        }
        else if ((hutype1 & DIANPAO) > 0)
        {
            huway = 1;
        }
        else if ((hutype1 & GANGKAI) > 0)
        {
            huway = 3;
        }
        else if ((hutype1 & GANGPAO) > 0)
        {
            huway = 4;
        }
        else if ((hutype1 & QIANGGANG) > 0)
        {
            huway = 5;
        }

        if ((hutype1 & GENG3) > 0)
        {
            daigen = 3;
        }
        else if ((hutype1 & GENG2) > 0)
        {
            daigen = 2;
        }
        else if ((hutype1 & GENG1) > 0)
        {
            daigen = 1;
        }

        // At most one main pattern is added: PPH first, then the 19 pattern without seven pairs,
        // then seven pairs, then a plain win; if none of these is set, nothing is added.
        if (b4)
        {
            if (bQYS)
            {
                HuPaiTyp = 1;
                huname.Add(GameString.cnString.Hu_QingDuiZi);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else if (bjys)
            {
                HuPaiTyp = 2;
                huname.Add(GameString.cnString.Hu_JiangDuiZi);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else
            {
                HuPaiTyp = 3;
                huname.Add(GameString.cnString.Hu_PengPengHu);
                hufanshu.Add("2" + GameString.cnString.Sf_fan);
                jiafanshu.Add(2);
            }
        }
        else if (b19 && !b7)
        {
            HuPaiTyp = 0;
            huname.Add(GameString.cnString.Hu_QuanDaiYao);
            hufanshu.Add("4" + GameString.cnString.Sf_fan);
            jiafanshu.Add(4);
        }
        else if (b7)
        {
            if (bQYS)
            {
                // longcount is only ever 0-3, so one of these four branches always applies.
                if (longcount == 0)
                {
                    HuPaiTyp = 4;
                    huname.Add(GameString.cnString.Hu_QingQiDui);
                    hufanshu.Add("16" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(16);
                }
                else if (longcount == 1)
                {
                    HuPaiTyp = 5;
                    huname.Add(GameString.cnString.Hu_QingLongQiDui);
                    hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(32);
                }
                else if (longcount == 2)
                {
                    HuPaiTyp = 6;
                    huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(64);
                }
                else if (longcount == 3)
                {
                    HuPaiTyp = 7;
                    huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(128);
                }
            }
            else if (bjys)
            {
                // Under bjys, a longcount of 0 or 1 falls to the else branch and scores
                // Hu_JiangQiDui at 32.
                if (longcount == 2)
                {
                    HuPaiTyp = 0;
                    huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(64);
                }
                else if (longcount == 3)
                {
                    HuPaiTyp = 0;
                    huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(128);
                }
                else
                {
                    HuPaiTyp = 0;
                    huname.Add(GameString.cnString.Hu_JiangQiDui);
                    hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(32);
                }
            }
            else if (b19)
            {
                HuPaiTyp = 0;
                huname.Add(GameString.cnString.Hu_YaoJiuQiDui);
                hufanshu.Add("128" + GameString.cnString.Sf_fan);
                jiafanshu.Add(128);
            }
            else if (longcount == 1)
            {
                HuPaiTyp = 8;
                huname.Add(GameString.cnString.Hu_LongQiDui);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else if (longcount == 2)
            {
                HuPaiTyp = 9;
                huname.Add(GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                hufanshu.Add("16" + GameString.cnString.Sf_fan);
                jiafanshu.Add(16);
            }
            else if (longcount == 3)
            {
                HuPaiTyp = 10;
                huname.Add(GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                hufanshu.Add("32" + GameString.cnString.Sf_fan);
                jiafanshu.Add(32);
            }
            else
            {
                HuPaiTyp = 11;
                huname.Add(GameString.cnString.Hu_QiDui);
                hufanshu.Add("4" + GameString.cnString.Sf_fan);
                jiafanshu.Add(4);
            }
        }
        else if (b13)
        {
            if (bQYS)
            {
                HuPaiTyp = 12;
                huname.Add(GameString.cnString.Hu_QingYiSe);
                hufanshu.Add("4" + GameString.cnString.Sf_fan);
                jiafanshu.Add(4);
            }
            else
            {
                HuPaiTyp = 13;
                huname.Add(GameString.cnString.Hu_PiHu);
                hufanshu.Add("1" + GameString.cnString.Sf_fan);
                jiafanshu.Add(1);
            }
        }

        // Example: a flush seven pairs with one dragon plus a heavenly win gives jiafanshu [32]
        // and chengfanshu [4], so zongfanshu goes from 0 to 32 and then 128; with no main pattern,
        // the sum is 0 and stays 0.
        for (int index = 0; index < jiafanshu.Count; index++)
        {
            zongfanshu += jiafanshu[index];
        }
        for (int index = 0; index < chengfanshu.Count; index++)
        {
            zongfanshu *= chengfanshu[index];
        }
    } 
}
