/*
 * Holds one hand's settlement for four seats and builds shuju, the table of eight cells per seat.
 * The caller fills in hujiabianhao, userpaiinfo and the four score arrays before calling Init.
 * Init reads two small codes compared by value rather than as bit masks: hutype0 chooses the first
 * bonus pair of cells and hutype1 the second. AddAniString keeps two parallel per-seat lists of
 * animation names and values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuanfenRet
{
	// 胡牌状态
	private const long HFO_WIN     = 0x00008000;                      // 已胡
	private const long HFO_QIDUI   = 0x00000080;          // 七对
	private const long HFO_PPH     = 0x00000004;              // 碰碰胡
	private const long HFO_PH      = 0x00000001;                 // 普通胡(平胡)

	private const long YINGHU      = 0x80000000;			//硬胡
	private const long ZIMO        = 0x40000000;			//自摸胡
	private const long DIANPAO     = 0x20000000;			//点炮胡
	private const long GANGKAI     = 0x10000000;			//杆上开花
	private const long HAIDILAO    = 0x08000000;			//海底捞月
	private const long QIANGGANG   = 0x04000000;			//抢杆胡
	private const long BUHUA       = 0x02000000;			//补花
	private const long MENQING     = 0x01000000;			//门清

	private const long HFO_QYS	   = 0x00000001;			//清一色
	private const long FYS		   = 0x0000000000000000;    //番一级（没有另外的类型）
	private const long HYS		   = 0x0000000000000005;    //番二级（只有大对子，清一色，它们俩是根一，其它的都是根二）

	public string name;					// 玩家昵称
    public bool isHuangzhuang = false;      //荒庄
	public bool iszimo=false;					//自摸
	public bool ismenqing=false;				//门清
	public bool isqinyise=false;				//清一色
	public bool isqidui=false;					//小七对
	public bool isqinyiseqidui = false;			// 清一色xiaoqidui
	public bool ispengpenghu = false;
	public bool isqinyisepengpenghu = false;    // 清一色碰碰胡
	public bool ishaohuaqidui = false;          // 豪华小七对（3根）
	public bool ishunyise;                      // 顺子
	public bool isqianggang = false;			// 抢杠和
	public bool isgangshangkai = false;			// 杠上开花
	public bool isgangshangpao = false;			// 杠上炮
	public bool isquanfengxiang = false;
	public bool isbeiqianggang = false;         // 被抢杠
	public bool isdianpao = false;				// 点炮胡
	public bool isquanqiuren = false;			// 全求人（明杠）
	public bool ishaidilao=false;               // 海底捞
	public int caifubeilv;
	public int fangjiandijin;
	private string huname;                 // 胡的名字


	//special
	public List<byte>       hands;                  // 手牌
	public List<byte>       cpg;                    // 吃碰杠的牌
	public List<byte>      buhua;  // 补花,保存的是每个补花的牌
    public string           Caifubeilv;        // 财富倍率
    public bool             XiaoPihu = false;       // 是否小屁胡
    public bool             Yinghu = false;         // 勾子是否硬胡
    public List<PlayerOper> hupaiwjcz = new List<PlayerOper>(); //胡牌前吃碰杠
    public List<byte>       hujiashoupai = new List<byte>();    //胡家手牌
    public int              hujiabianhao;      // 胡牌玩家座位号
    public long             hutyp1shuxing = -1;     // 胡牌等级
    public long             hutyp0shuxing = -1;     // 是否为杠开/抢杆/自摸/点炮/门清
    public string[]         hupaimingcheng = new string[4];
    public byte[]           userpaiinfo = new byte[4]; // 座位玩家状态信息
    public long[]           defen = new long[4];        // 积分
    public List<int>        hupaishuju = new List<int>(); // 胡牌番数
    public int[]            yinqianfenshu = new int[4]; // 银钱分数
    public int[]            shuqianfenshu = new int[4]; // 书钱分数
    public int[]            gangyingfenshu = new int[4]; // 杠赢分数
    public int[]            gangshufenshu = new int[4]; // 杠书分数
    public long[]           zuihouzongfen = new long[4]; // 最后总分
    public int              PaoIndex = -1;              // 信息泡牌的座位号
    public int              Beiqianggang = -1;          // 被抢杠的座位编号
    public string[]         userNames = new string[4];  // 玩家名称
    public string[]         jishu = new string[4];      // 牌局次数
    public List<string>[]   ani0 = new List<string>[4]; // 动画类型
    public List<string>[]   ani1 = new List<string>[4]; // 动画值
    public string[]         chumen = new string[4];     // 出门顺序
    public long[]           defenlong = new long[4];    // 结算时积分
    public List<byte>       WinnerIndex = new List<byte>(); // 胡牌玩家集合
    public int              baohuIndex= -1;             // 报牌的玩家座位号
    public byte[]           fengdingLv = new byte[4];   // 封顶类型
    public bool[]           isdafei = new bool[4];      // 是否为大非的标记
    public string[,]       shuju = new string[4, 8];   // 存储的是胡牌类型分，也就是银钱倍数，中间一块的数据

	/// <summary>
	/// Each seat gets its own pair of empty lists, so AddAniString can append straight away.
	/// </summary>
	public SuanfenRet()
	{
		for(int i=0;i<4;i++)
		{
			ani0[i]=new List<string>();
			ani1[i]=new List<string>();
		}
	}

	public string HuName
	{
		get{return huname;}
		set{huname=value;}
	}
    /// <summary>
    /// 添加动画值
    /// </summary>
    /// <param name="idx">玩家编号</param>
    /// <param name="name">动画名称</param>
    /// <param name="val">动画值</param>
    /// <param name="type">类型</param>
	public void AddAniString(byte idx, string name,string val,byte type)
	{
		// For types 0-2, ani0 and ani1 grow together, so entry k of both lists belongs to the same
		// event; any other type adds nothing. idx must be 0-3.
		if(type==0)
		{
			ani0[idx].Add(string.Empty);
			ani1[idx].Add(string.Empty);
		}else if(type==1)
		{
			ani0[idx].Add(name);
			ani1[idx].Add(string.Empty);
		}else if(type==2)
		{
			ani0[idx].Add(name);
			ani1[idx].Add(val);
		}
	}

	public void Init(long hutype0, long hutype1,string hutype2)
	{
		bool b_menqin = false;
		bool b_danfei = false;
		bool b_zimo = false;
		bool b_gangkai = false;
		bool b_qianggang = false;
		bool b_menqindanfei = false;
		
		// hutype0 of 1, 2 or 3 selects Men_qin x2, Dan_fei x2 or Menqindanfei x4; any other value
		// leaves the winner's cells 0-1 as they were.
		if(hutype0 == 1){//门清
			b_menqin = true;
		}
		if(hutype0 == 2){
			b_danfei = true;
		}
		if(hutype0 == 3){
			b_menqindanfei = true;
		}
		
		// hutype1 of 0, 1 or 2 selects Sf_zimo, Gang_kai x2 or Hu_QiangGang; any other value
		// leaves the winner's cells 2-3 as they were.
		if(hutype1 == 0){
			b_zimo = true;
		}
		
		if(hutype1 == 1){
			b_gangkai = true;
		}
		
		if(hutype1 == 2){
			b_qianggang = true;
		}
		
		for(int i =0;i<4;i++){
			// Only the row at hujiabianhao gets the winner layout; if hujiabianhao is outside 0-3,
			// every row gets the loser layout.
			if(hujiabianhao ==i){
				if(b_menqin){
					shuju[i,0] = GameString.cnString.Men_qin;
					shuju[i,1] = "x2";
					// ismenqing and isqianggang are set only when the winner is seat 0, and Init
					// never clears them.
					if(i ==0){
						ismenqing =true;
					}
				}
				if(b_danfei){
					shuju[i,0] = GameString.cnString.Dan_fei;
					shuju[i,1] = "x2";
				}
				if(b_menqindanfei){
					shuju[i,0] = GameString.cnString.Menqindanfei;
					shuju[i,1] = "x4";
				}
				
				if(b_qianggang){
					if(i ==0){
						isqianggang =true;
					}
					shuju[i,2] = GameString.cnString.Hu_QiangGang;
					shuju[i,3] = string.Empty;
				}
				if(b_gangkai){
					shuju[i,2] = GameString.cnString.Gang_kai;
					shuju[i,3] = "x2";
				}
				if(b_zimo){
					shuju[i,2] = GameString.cnString.Sf_zimo;
					shuju[i,3] = string.Empty;
				}
				// Cell 4 holds the hutype2 text and cell 5 the winner's yinqianfenshu with a plus
				// sign.
				shuju[i,4] = hutype2.ToString ();
				shuju[i,5] = "+"+yinqianfenshu[i].ToString ();
				shuju[i,6] = GameString.cnString.Gang_qianheji;
				// The gang total gets a plus sign only when positive: 3 and -5 give "-2", 3 and 2
				// give "+5", and 0 and 0 give "0".
				if(gangyingfenshu[i]+ gangshufenshu[i]>0){
					shuju[i,7] = "+"+(gangyingfenshu[i]+gangshufenshu[i]).ToString ();
				}else{
					shuju[i,7] =(gangyingfenshu[i]+gangshufenshu[i]).ToString ();
				}
			}else{
				shuju[i,0] = string.Empty;
				shuju[i,1] = string.Empty;
				// A userpaiinfo value of 2 marks the seat that gets the Beiqiang_gang label.
				if(userpaiinfo[i]==2){
					shuju[i,2] = GameString.cnString.Beiqiang_gang;
				}else{
					shuju[i,2] = string.Empty;
				}
				shuju[i,3] = string.Empty;
				shuju[i,4] = string.Empty;
				// shuqianfenshu is written without an added sign in either branch.
				if(shuqianfenshu[i] > 0) {
					shuju[i,5] = shuqianfenshu[i].ToString ();
				}else{
					shuju[i,5] = shuqianfenshu[i].ToString ();
				}
				shuju[i,6] = GameString.cnString.Gang_qianheji;
				if(gangyingfenshu[i]+ gangshufenshu[i]>0){
					shuju[i,7] = "+"+(gangyingfenshu[i]+gangshufenshu[i]).ToString ();
				}else{
					shuju[i,7] =(gangyingfenshu[i]+gangshufenshu[i]).ToString ();
				}
			}
		}
	}
}
