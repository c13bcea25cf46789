/*
 * Turns game-table network messages into calls on the game and UI singletons, and builds the
 * outgoing ones. Awake subscribes DealGameMsg to MessageLogic.event_MessageArrivaled. DealGameMsg
 * passes main command 4 to a handler chosen by sub-command. Each handler reads fields from
 * MessageDate strictly in wire order and maps remote seat IDs to local player indices with
 * Desk.GetPlayerIndexBySiteId, where index 0 is the local player. It then hands the data to
 * GameRun or UIShanghuopiaofen. A skipped or extra read shifts every later field, so the read
 * sequence must match the sender exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using info.soldavo.anqing.mj;
using System.Text;
public class GameMsg : MonoBehaviour 
{

	static GameMsg self = null;
	public static GameMsg Self { get { return self; } }

	/// <summary>
	/// Only the first instance becomes Self, but every instance that wakes subscribes its own
	/// DealGameMsg.
	/// </summary>
	void Awake ()
	{
		if (self == null)
			self = this;
		MessageLogic.event_MessageArrivaled += DealGameMsg;
	}
	void DealGameMsg (MessageDate msg)
	{
		// Messages with another main command, and sub-commands without a case, are ignored without
		// reading.
		if (msg.MessageCmd == 4) {
				switch (msg.MessageSCmd) {
				case 1:
						DealMsg_4_1 (msg);
						break;
				case 8:
						DealMsg_4_8 (msg);
						break;
				case 9:
						DealMsg_4_9 (msg);
						break;
				case 10:
						DealMsg_4_10 (msg);
						break;
				case 12:
						DealMsg_4_12 (msg);
						break;
				case 20:
						DealMsg_4_20 (msg);
						break;
				case 21:
						DealMsg_4_21 (msg);
						break;
				case 22:
						DealMsg_4_22 (msg);
						break;
				case 48:
						DealMsg_4_48 (msg);
						break;
				case 49:
						DealMsg_4_49 (msg);
						break;
				case 50:
						DealMsg_4_50 (msg);
						break;
				case 60:
						DealMsg_4_60 (msg);
						break;
				case 100:{
						DealMsg_4_100(msg);
				}break;
				}
		}
	}

	//发送消息-挂起和准备
	public void SendMsg_4_1 (bool isReady)
	{
		// Each send follows the same order: create the message, set its head to (4, sub-command),
		// write the payload bytes in order, then send.
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 1);
		//挂起状态
		byte ready = 10;
		//准备状态
		if (isReady) {
				ready = 20;
		}
		msgSend.WriteDate(ready);
		MessageManage.SendMessage (msgSend);
	}

	//发送消息-买票的结果 
	public void SendMsg_4_9 (byte isplayani, byte shanghuo, byte piaofen)
	{
		// The three bytes go out in parameter order, so the receiver sees isplayani first and
		// piaofen last.
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 9);
		//oper 有0 不玩	1：玩
		msgSend.WriteDate (isplayani);
		//上活
		msgSend.WriteDate (shanghuo);
		//飘分
		msgSend.WriteDate (piaofen);
		MessageManage.SendMessage (msgSend);
	}

	//发送消息-局间托管
	public void SendMsg_4_10 ()
	{
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 10);
		// The only payload is the local seat ID taken from Desk.
		byte mySiteId=Desk.GetMySiteID();
		msgSend.WriteDate(mySiteId);
		MessageManage.SendMessage (msgSend);
	}

	//发送消息-出牌
	public void SendMsg_4_21 (PaiOper oper, byte pai, byte  type)
	{
		// Payload is four bytes: seat, oper, tile, type. oper is cast to byte, so only its low 8
		// bits reach the wire.
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 21);
		//玩家座位号
		byte mySiteId=Desk.GetMySiteID();
		msgSend.WriteDate(mySiteId);
		//操作码
		msgSend.WriteDate((byte)oper);
		//牌数据
		msgSend.WriteDate(pai);
		//type
		msgSend.WriteDate(type);
		MessageManage.SendMessage(msgSend);
	}
	
	//发送消息-胡牌
	public void SendMsg_4_22 ()
	{
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 22);
		byte mySiteId=Desk.GetMySiteID();
		msgSend.WriteDate(mySiteId);
		msgSend.WriteDate ((byte)0);//0为自摸
		MessageManage.SendMessage (msgSend);
	}
	
	//发送消息-招脚请求
	public void SendMsg_4_100()
	{
		MessageDate msgSend = new MessageDate ();
		MessageManage.InitMessageHead (msgSend, 4, 100);
		byte myOper=1;//1:继续游戏:2 结束游戏
		msgSend.WriteDate(myOper);
		MessageManage.SendMessage(msgSend);
	}


	//刷新准备
	void DealMsg_4_1 (MessageDate msg)
	{
		// Layout is seat ID then ready byte. The seat ID is converted to a local index before
		// GameRun sees it.
		byte siteId=msg.ReadByte();
		//解析 
		byte Ready = msg.ReadByte (); 
		//远程身份->本地身份
		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		GameRun.Self.G_PlayerReady (playerIndex, Ready);
	}

	//收到时间
	void DealMsg_4_8 (MessageDate msg)
	{
		// Consumes four bytes: the first is skipped, the next three are stored on a new DeskData
		// as dapaidaojishi, chipenggangdaojishi and fenxiangdaojishi.
		DeskData currDesk = new DeskData ();
		//不用
		msg.ReadByte ();
		currDesk.dapaidaojishi = msg.ReadByte ();
		currDesk.chipenggangdaojishi = msg.ReadByte ();
		currDesk.fenxiangdaojishi = msg.ReadByte ();
	}

	/***
	 * 买票的动画
	 * 
	 */

	//记录显示买票协议
	public bool showJiabei = true;//true：表示没有收到过
	/// <summary>
	/// The first call while showJiabei is true clears it, marks the game as running, swaps the main
	/// panel for uiGameBegin and waits 7 seconds. Later calls wait one frame. The message is parsed
	/// only after the wait, so it must stay readable until then. showJiabei is public, and this
	/// method only ever clears it. An oper byte outside 0 to 3 reads nothing more.
	/// </summary>
	IEnumerator ShowMaiPiao (MessageDate msg)
	{
		//如果没有收到显示买票的协议，那么就让买票显示
		if (showJiabei) {
			showJiabei = false;//表示收到买票协议，马上显示买票
			MessageLogic.IsInGameing = true;
			uiMainOper.Self.Hide ();
			//显示买票
			uiGameBegin.Self.Show ();//协议买票显示
			yield return new WaitForSeconds (7.0f);
		
		}
		yield return 1;
		byte oper=msg.ReadByte();
		switch(oper)
		{
		case 0:
			{
				// Layout is a count, then (seat ID, dengji, leBiPiaofen) triples stored by local
				// index. Each local index must be below length or the store throws.
				byte length = msg.ReadByte ();
				byte[] dengji = new byte[length];
				byte[] leBiPiaofen = new byte[length];
				for (int i = 0; i < length; i++) {
					//远程身份号，要改本地身份号
					byte siteId=msg.ReadByte();
					//本地身份号
					byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
					//放入数组
					dengji [playerIndex] = msg.ReadByte ();
					leBiPiaofen [playerIndex] = msg.ReadByte ();
				}
				// Only the local player's dengji decides this. For example, dengji[0] = 3 ends the
				// case with no button or countdown, and 2 shows both.
				if(dengji[0]>2) break;
				//设置上活button
				UIShanghuopiaofen.Self.objShanghuo.SetActive(true);
				//自动处理
				uiDaojishi.Self.ShowOper(4,5f);
			}break;
		case 1:
			{
				byte length = msg.ReadByte ();
				byte[] dengji = new byte[length];
				byte[] leBiPiaofen = new byte[length];
				for (int i = 0; i < length; i++) {
					//远程身份号，要改本地身份号
					byte siteId=msg.ReadByte();
					byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
					dengji [playerIndex] = msg.ReadByte ();
					leBiPiaofen [playerIndex] = msg.ReadByte ();
				}
				//播放上活动画
				UIShanghuopiaofen.Self.GetShanghuoData(dengji);
				// The animation coroutine is started on this component, so it stops if this object
				// is disabled.
				StartCoroutine(UIShanghuopiaofen.Self.playShanghuoAni());
			}break;
		case 2:
			{
				//筛子
				for (int i = 0; i < 13; i++) {
					//筛子
					msg.ReadByte ();
				}
				//显示飘分界面
				UIShanghuopiaofen.Self.objPiaofen.SetActive(true);
				// The 13 bytes before this are skipped without use. The piaofen panel then opens
				// with countdown operation 5 over 5 seconds.
				uiDaojishi.Self.ShowOper(5,5f);
			}break;
		case 3:
			{
				// Same triple layout as case 0, but the third byte is stored as paiFen, and only
				// paiFen is passed on.
				byte length = msg.ReadByte ();
				byte[] dengji = new byte[length];
				byte[] paiFen = new byte[length];
				for (int i = 0; i < length; i++) {
					//远程身份号，要改本地身份号
					byte siteId=msg.ReadByte();
					byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
					dengji [playerIndex] = msg.ReadByte ();
					paiFen [playerIndex] = msg.ReadByte ();
				}
				//播放飘分动画
				UIShanghuopiaofen.Self.GetPiaofenData(paiFen);
				StartCoroutine(UIShanghuopiaofen.Self.playPiaofenAni());
			}break;
		}

	}
	void DealMsg_4_9 (MessageDate msg)
	{
		// Parsing moves into the coroutine, so the payload is read after ShowMaiPiao's delay, not
		// here.
		StartCoroutine(ShowMaiPiao(msg));
	}

	void DealMsg_4_10 (MessageDate msg)
	{
		// Layout is seat, banker seat, four sezi bytes, one skipped byte, a count and that many
		// tile bytes. All are read for every seat, but only a message for local index 0 starts the
		// round.
		byte siteId=msg.ReadByte();
		byte zhuangSiteId=msg.ReadByte();
		byte[] sezi=new byte[4];
		sezi[0]=msg.ReadByte();
		sezi[1]=msg.ReadByte();
		sezi[2]=msg.ReadByte();
		sezi[3]=msg.ReadByte();
		msg.ReadByte();
		byte paiCount=msg.ReadByte();
		List<byte> handPai=new List<byte>();
		for(int i=0;i<paiCount;i++)
		{
			handPai.Add(msg.ReadByte());
		}
		byte playerIndex=Desk.GetPlayerIndexBySiteId(siteId);
		byte zhuangIndex=Desk.GetPlayerIndexBySiteId(zhuangSiteId);
		if(playerIndex==0)
		{
			GameRun.Self.G_Begin(zhuangIndex,sezi,handPai);
		}
	}

	//飘分协议  法牌
	void DealMsg_4_12 (MessageDate msg)
	{
		// Four Int32 values; only the first two are passed on, and the last two are read to keep
		// the position in step.
		int caifu = msg.ReadInt32 ();
		int zhuozidijin = msg.ReadInt32 ();
		msg.ReadInt32 ();
		msg.ReadInt32 ();
		GameRun.Self.G_SetCaifu (caifu, zhuozidijin);
	}
	//应答信息 操作协议 
	void DealMsg_4_20 (MessageDate msg)
	{
		//读取数据
		//结果类型//玩家座位号,规则定义byte (0）,
		byte siteId=msg.ReadByte();
		// oper is four bytes wide here, while sub-command 21 sends it as one byte.
		PaiOper oper = (PaiOper)msg.ReadInt32 ();//0表示明杠，1代表暗杠，2代表碰，3代表吃，4代表跳，5代表听，6代表胡
		byte pai  = msg.ReadByte ();//牌面
		int playerDelay= msg.ReadInt32 ();//玩家应操作时间  单位：毫秒
		//转换为本地数据
		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		GameRun.Self.G_Qipai (playerIndex, oper, pai, playerDelay);
	}
	void DealMsg_4_21 (MessageDate msg)
	{
		//读取数据
		//结果类型玩家座位号,规则定义byte (0）,
		byte siteId=msg.ReadByte ();
		// Unlike sub-command 20, oper is a single byte here.
		PaiOper oper = (PaiOper)msg.ReadByte ();//明杠、暗杠、碰、吃手术、断腿，认输，胡(包括扫、坎、吃四个方向） --byte
		byte paiIndex = msg.ReadByte ();//row*9+列--byte
		byte facetype = msg.ReadByte ();//0表示自己手里的牌，1表示各种形状的碰。

		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		GameRun.Self.G_Oper (playerIndex, oper, paiIndex, facetype);
	}
	void DealMsg_4_22 (MessageDate msg)
	{
		// Layout is seat, huPai byte and three Int64 scores. It is forwarded only when the seat
		// maps to the local player.
		byte siteId=msg.ReadByte();
		//解析消息
		byte huPai = msg.ReadByte ();//*
		long hujiaoFen = msg.ReadInt64 ();
		long pingPai = msg.ReadInt64 ();
		long zimoFen = msg.ReadInt64 ();
		//数据转换
		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		if (playerIndex == 0) {
			GameRun.Self.mjHelper.AskHuCallBack (huPai, hujiaoFen, pingPai, zimoFen);
		}
	}

	void DealMsg_4_48 (MessageDate msg)
	{
		// For any other seat, only the seat byte is consumed. For the local player, the rest is
		// read in order, ending with a count and that many hand-card bytes.
		byte siteId=msg.ReadByte ();
		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		if(playerIndex==0){
			SuanfenRet shuju=new SuanfenRet();
			shuju.hujiabianhao=0;
			//胡牌人名字
			shuju.userNames [playerIndex] = Desk.Players [playerIndex].Nick;
			shuju.fangjiandijin = msg.ReadInt32 ();
			shuju.caifubeilv = msg.ReadInt32 ();
			msg.ReadInt32 ();
			//第一个 ：1：没有人胡，大家平 , 2：流局 ，3：有人胡，结算画面
			byte type=msg.ReadByte ();
			//胡牌方式：扫、坎、吃
			byte huPaifangshi =msg.ReadByte ();
			//胡牌类型：碰碰胡  清一色 七对
			byte huPaiLeixing = msg.ReadByte ();
			long fengling = msg.ReadInt64 ();
			long dalseng = msg.ReadInt64 ();
			long dakai = msg.ReadInt64 ();
			byte handcardShuliang = msg.ReadByte ();
			for (byte j = 0; j < handcardShuliang; j++) {
				msg.ReadByte ();
			}
		}
	}
	void DealMsg_4_49 (MessageDate msg)
	{
		// The arrays are sized by playersCount but indexed by local index, so every local index
		// must be below playersCount.
		byte playersCount = msg.ReadByte ();
		//玩家牌、牌数记数
		List<byte>[] playPai = new List<byte>[playersCount];
		//碰牌
		byte[] PengPaiCount = new byte[playersCount];
		for (byte i = 0; i < playersCount; i++) {
			//玩家座位id
			byte siteId=msg.ReadByte();
			
			//玩家手中牌
			byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
			playPai [playerIndex] = new List<byte> ();
			
			//碰牌数
			PengPaiCount [playerIndex] = msg.ReadByte ();
			//牌总数
			byte playerPengPaiCount = msg.ReadByte ();
			// The loop reads (tile, count) pairs and repeats each tile count times until the
			// counts add up to playerPengPaiCount. For example, a total of 3 with pairs
			// (5,2),(7,1) gives [5,5,7] as j goes 0, 2, 3. A pair with count 0 leaves j unchanged,
			// so another pair is read.
			byte pai = 0;
			byte paicount = 0;
			byte j = 0;
			//每种牌
			while (j < playerPengPaiCount) {
				//一种牌数据
				pai = msg.ReadByte ();
				//牌数
				paicount = msg.ReadByte ();
				//放入数组
				for (int k = 0; k < paicount; ++k) {
					playPai [playerIndex].Add (pai);
				}
				j += paicount;
			}
		}

		//游戏底牌数量
		byte restpaiCount = msg.ReadByte ();
		//底牌存放数组
		List<byte>[] restPai = new List<byte>[restpaiCount];
		//一个个数据装入
		for (byte indexpai = 0; indexpai < restpaiCount; indexpai++) {
			//玩家座位id
			byte siteId=msg.ReadByte();
			byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
			// Each entry is seat ID, count and count bytes, stored by local index in an array
			// sized by restpaiCount.
			restPai [playerIndex] = new List<byte> ();

			//底牌每种牌总数
			byte paiCount = msg.ReadByte ();
			for (byte i1 = 0; i1 < paiCount; ++i1) {
				restPai [playerIndex].Add (msg.ReadByte ());
			}
		}
		// No bytes are read for zhongpai; G_SetLeftPai always receives it empty.
		List<byte> zhongpai = new List<byte> ();

		GameRun.Self.G_SetLeftPai (playPai, restPai, zhongpai, PengPaiCount);
	}


	/// <summary>
	/// 结算处理 Games the msg 4_50.
	/// </summary>
	/// <param name="msg">Message.</param>
	void DealMsg_4_50 (MessageDate msg)
	{
		
		// Of the header, only type, fenglingdi, huType and HaiLaoType shape the result below; the
		// other fields are read to keep the position in step.
		byte type = msg.ReadByte ();
		byte jiabei= msg.ReadByte ();//方块点的加倍
		int dikong1 = msg.ReadInt32 ();//财福倍数
		int fenglingdi = msg.ReadInt32 ();
		int gongshi = msg.ReadInt32 ();
		byte SHUAIZI = msg.ReadByte ();
		byte HuType = msg.ReadByte ();
		byte dianpao=msg.ReadByte();
		byte huType = msg.ReadByte ();//胡牌方式
		byte HaiLaoType = msg.ReadByte ();
		byte MenQin = msg.ReadByte ();//门清
		byte PLAYERCOUNT = msg.ReadByte ();//玩家总数
		List<byte> zhongpai = new List<byte> ();//中的哪张牌啊
		SuanfenRet playerData = new SuanfenRet ();
		byte[] playerType = new byte[PLAYERCOUNT];
		string[] huPaimingzi = new string[PLAYERCOUNT];
		byte[] piao = new byte[PLAYERCOUNT];
		byte[] mai = new byte[PLAYERCOUNT];
		int[] piaofen = new int[PLAYERCOUNT];
		int[] gangqian = new int[PLAYERCOUNT];
		int[] heji = new int[PLAYERCOUNT];
		long[] fengding = new long[PLAYERCOUNT];

		// Each record is seat ID, type byte, haidilao byte, menqin byte, three Int64, a name
		// string read with length 60, mai and piao bytes, three Int32, one Int64 and one trailing
		// byte. Values are stored by local index.
		for (byte t = 0; t < PLAYERCOUNT; t++) {
			byte siteId=msg.ReadByte ();//玩家座位id
			byte playerIndex=Desk.GetPlayerIndexBySiteId(siteId);
			playerType [playerIndex] = msg.ReadByte();//玩家输赢类型
			byte playerHaidilao = msg.ReadByte ();//海底捞
			byte playerMenqin = msg.ReadByte ();//门清
			long maxFan = msg.ReadInt64 ();//上限番数
			long maxCAIHONGBAO = msg.ReadInt64 ();//上限财红包
			long netloss = msg.ReadInt64 ();//净输赢数
			huPaimingzi [playerIndex] = msg.ReadString (60, Encoding.UTF8);
			mai [playerIndex] = msg.ReadByte ();//买奖类型
			piao [playerIndex] = msg.ReadByte ();//夹倍数
			piaofen [playerIndex] = msg.ReadInt32 ();//飘分
			gangqian [playerIndex] = msg.ReadInt32 ();//杠钱
			heji [playerIndex]=msg.ReadInt32 ();//合计
			fengding [playerIndex]=msg.ReadInt64 ();//字段
			msg.ReadByte();
			//判断破产
			long moneyTotal=Desk.Players[playerIndex].m_Coin0;

			long limitMoney=Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[Room.currRoomInfo.coinType].limitMin;

			// Sets isdafei when coin plus fengding falls below the room minimum. For example, coin
			// 500 with fengding -300 against a limit of 300 gives 200, which is below 300, so the
			// flag is set.
			if(moneyTotal+fengding[playerIndex]<limitMoney){
				playerData.isdafei[playerIndex]=true;
			}
			// This is rewritten on every iteration with the same text.
			playerData.Caifubeilv=GameString.cnString.Sf_djjb+":"+fenglingdi+GameString.cnString.Sf_bei;//
			//结果界面名字
			playerData.userNames [playerIndex] = Desk.Players [playerIndex].Nick;
			// The AddAniString calls keep rows aligned. Types 1 and 2 each add six entries, and
			// type 3 adds six when huType has a case and the name splits into one to three parts.
			// Every player then gets four more (mai, piaofen, gangqian, heji), so a full row has
			// ten. Other type values get only those four.
			if (playerType [playerIndex] == 1) {
				//放炮者
			 
				for(int nums=0;nums<6;nums++){
					playerData.AddAniString(playerIndex,null,null,0);
				}

			}
			else if (playerType [playerIndex] == 2) {
				playerData.AddAniString(playerIndex,null,null,0);
				playerData.AddAniString(playerIndex,null,null,0);
				if(huType==2){
					// t is the record's position in the message, not the local index, so
					// HaiLaoType is matched against message order.
					if(t== HaiLaoType){
						playerData.AddAniString(playerIndex,GameString.cnString.sf_dianpao,null,1);
						if(playerIndex==0){
							playerData.isdianpao = true;
						}
					}else{
						playerData.AddAniString(playerIndex,null,null,0);
					}
				}else if(4==huType){
					if(t== HaiLaoType){
						playerData.AddAniString(playerIndex,GameString.cnString.Hu_BeiQiangGang,null,1);//被抢杠
						if(playerIndex==0){
							playerData.isbeiqianggang = true;
						}
					}else{
						playerData.AddAniString(playerIndex,null,null,0);
					}
				}else if(8==huType){
					if(t== HaiLaoType){
						playerData.AddAniString(playerIndex,GameString.cnString.Hu_GangPao,"x2",2);//"杠上炮"
						if(playerIndex==0){
							playerData.isgangshangpao = true;
						}
					}else{
						playerData.AddAniString(playerIndex,null,null,0);
					}
				}else{
					playerData.AddAniString(playerIndex,null,null,0);
				}
				for(int j=0;j<3;j++){
					playerData.AddAniString(playerIndex,null,null,0);
				}


			} else if (playerType [playerIndex] == 3) {
				//海底捞
				if(playerHaidilao == 1)
				{
					playerData.AddAniString(playerIndex,GameString.cnString.Hu_HaiDiLao,"x2",2);
					if(playerIndex == 0){
						playerData.ishaidilao = true;
					}
				}
				else
					playerData.AddAniString(playerIndex,null ,null,0);

				//判断门清
				if((huPaimingzi [playerIndex].Contains ("十三烂")==false)
					&&(huPaimingzi [playerIndex].Contains ("小七对")==false)
					&&(huType!=9)//胡牌方式   十三烂与小七对 与门清相斥
				   &&(huType!=10)//胡牌方式   天地胡与小七对 与门清相斥
					&&((huType==1)||(huType==3)))//胡牌方式 自摸 杠开
				{
					// Reached only when the name contains neither 十三烂 nor 小七对 and huType is 1 or
					// 3. Otherwise a blank keeps the slot.
					if(playerMenqin==1){
						playerData.AddAniString(playerIndex,GameString.cnString.Men_qin,"x2",2);
					}else{
						playerData.AddAniString(playerIndex,null ,null,0);
					}
				}else{
						playerData.AddAniString(playerIndex,null ,null,0);//十三烂与小七对 与门清相斥

					}
			
				// Every type-3 record is appended, so several winners can be listed.
				playerData.WinnerIndex.Add(playerIndex);

				// A huType with no case here adds no entry, which shifts this row's later entries
				// one slot earlier.
				switch(huType){
				case 1:
					playerData.AddAniString(playerIndex,GameString.cnString.Sf_zimo,null,1);//"自摸"
					if(playerIndex==0){
						playerData.iszimo = true;
					}
					break;
				case 2:
					playerData.AddAniString(playerIndex,null,null,0);//"点炮"
					break;
				case 3:
					playerData.AddAniString(playerIndex,GameString.cnString.Gang_kai,"x2",2);//"杠开"
					if(playerIndex==0){
						playerData.isgangshangkai = true;
					}
					break;
				case 4:
					playerData.AddAniString(playerIndex,GameString.cnString.Hu_QiangGang,"x2",2);//抢杠胡
					break;
				case 8:
					playerData.AddAniString(playerIndex,null,null,0);//杠冲
					break;
				case 9:
					playerData.AddAniString(playerIndex,GameString.cnString.Hu_TianHu,null,1);//天胡
					break;
				case 10:
					playerData.AddAniString(playerIndex,GameString.cnString.Hu_DiHu,null,1);//地胡
					break;
				}
				//特效显示
				//碰碰胡
				if(playerIndex==0 && huPaimingzi [playerIndex].Contains("大七对")){
					playerData.ispengpenghu=true;
				}
				//小七对
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("小七对")){
					playerData.isqidui=true;
				}
				//清一色
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("清一色")){
					playerData.isqinyise=true;
				}
				//大单吊
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("大单吊"))
					playerData.isquanqiuren=true;
				// These flags are set only for the local player and depend on substring matches in
				// the hand name.
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("清一色")&&huPaimingzi [playerIndex].Contains("大七对")){
					playerData.isqinyisepengpenghu=true;
				}
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("清一色")&&huPaimingzi [playerIndex].Contains("小七对")){
					playerData.isqinyiseqidui=true;
				}
				// A name with 豪华 and 小七对 also sets isqinyiseqidui.
				if(playerIndex==0 &&huPaimingzi [playerIndex].Contains("豪华")&&huPaimingzi [playerIndex].Contains("小七对")){
					playerData.isqinyiseqidui=true;
				}
				//胡牌种类，

				string[] paixingzi = huPaimingzi[playerIndex].Split(new char[]{'|'});
				//显示胡牌的名字
				playerData.HuName =huPaimingzi[playerIndex].Replace("|",string.Empty);
				// For example, 清一色|大七对 gives two labels and one blank, and HuName becomes 清一色大七对.
				// An empty name splits into one empty part. Four or more parts add no entry.
				switch(paixingzi.Length){
				case 1:
					playerData.AddAniString(playerIndex,paixingzi[0] ,null,1);
					playerData.AddAniString(playerIndex,null,null,0);
					playerData.AddAniString(playerIndex,null,null,0);
					break;
				case 2:
					playerData.AddAniString(playerIndex,paixingzi[0] ,null,1);
					playerData.AddAniString(playerIndex,paixingzi[1] ,null,1);
					playerData.AddAniString(playerIndex,null,null,0);
					break;
				case 3:
					playerData.AddAniString(playerIndex,paixingzi[0],null,1);
					playerData.AddAniString(playerIndex,paixingzi[1] ,null,1);
					playerData.AddAniString(playerIndex,paixingzi[2] ,null,1);
					break;
				
				}
				}

			if (mai [playerIndex] == 1) {
				playerData.AddAniString(playerIndex,GameString.cnString.Sf_mai,"x2",2);
			} else {
				playerData.AddAniString(playerIndex,null ,null,0);
			}
				//夹倍数
			playerData.AddAniString(playerIndex,GameString.cnString.Sf_piaofen,piao [playerIndex].ToString(),2);
				//这个循环为表格数据  杠分 合计
			playerData.AddAniString (playerIndex, GameString.cnString.Sf_gangqian, gangqian [playerIndex].ToString (),2);
			playerData.AddAniString (playerIndex, GameString.cnString.Sf_heji, heji [playerIndex].ToString (),2);

			// For huType 9 or 10, every player's piaofen becomes 10 before the text is built; only
			// winners get jishu text.
			if(huType == 9 || huType == 10){
				piaofen[playerIndex] = 10;
			}
			if (playerType [playerIndex] == 3) {
				playerData.jishu[playerIndex]=GameString.cnString.Sf_sfjs+":"+piaofen[playerIndex];//
			} else {
				playerData.jishu[playerIndex]=string.Empty;
			}
			playerData.defenlong[playerIndex]=fengding[playerIndex];
		}
		// Both paths call G_Suanfen once; type 2 differs only by setting isHuangzhuang first.
		if (type == 2) {
			
			playerData.isHuangzhuang = true;
			GameRun.Self.G_Suanfen(playerData);
			return;
		}

		GameRun.Self.G_Suanfen(playerData);
	}
	public static bool isReconnect;
	void DealMsg_4_60 (MessageDate msg)
	{
		// Static and public; this handler only sets it to true.
		isReconnect=true;

		// Four seat records always follow, whatever infoNum holds.
		byte infoNum = msg.ReadByte ();
		byte[] handCardNumArray = new byte[4];
		byte[] pengCardNumArray = new byte[4];
		byte[] flagArray = new byte[4];
		byte[] SeatIDArray =new byte[4];
		for(byte i=0;i<4;i++){
			byte  siteId=msg.ReadByte();
			int playerIndex=Desk.GetPlayerIndexBySiteId(siteId);
			pengCardNumArray[playerIndex]	=msg.ReadByte ();
			flagArray[playerIndex] = msg.ReadByte ();
			SeatIDArray[playerIndex]=msg.ReadByte ();
		}


		//自家的手牌数据
		List<byte> handPai = new List<byte> ();
		// The local player's count from the seat records sets the target sum for the (tile, count)
		// pairs that follow, expanded the same way as in sub-command 49.
		byte handCardNum = pengCardNumArray [0];
		byte indexPai = 0;
		while (indexPai < handCardNum) {
			byte card = msg.ReadByte ();
			byte cardNum = msg.ReadByte ();
			for (int j = 0; j < cardNum; j++) {
				handPai.Add (card);
			}
			indexPai += cardNum;
		}
		//庄牌、剩余牌数
		byte[] zhuangCard=new byte[4];
		msg.ReadDate(ref zhuangCard);
		byte[] chuCardNum = new byte[4];
		msg.ReadDate (ref chuCardNum);
		// Each of the four values is raised by 2 in byte arithmetic, so 254 becomes 0.
		chuCardNum[0]+=2;
		chuCardNum[1]+=2;
		chuCardNum[2]+=2;
		chuCardNum[3]+=2;
		//四家总数个数
		byte[] totalPaiArray = new byte[4];//yichu总数
		byte[] superFanArray = new byte[4];//财福倍数
		byte[] tempArry = new byte[4]; 
		//0表示庄，1表示自家，2表示下家，3表示对家，4表示上家。应该有多少牌
		for(byte i=0;i<4;i++){
			// Maps site IDs 0 to 3 to local indices, because the next eight bytes come as (total,
			// superFan) pairs in site-ID order. For example, if site 2 maps to local 0, the fifth
			// and sixth bytes land at index 0.
			tempArry[i]=Desk.GetPlayerIndexBySiteId(i);
		}
		totalPaiArray [tempArry[0]] = msg.ReadByte ();
		superFanArray [tempArry[0]] = msg.ReadByte ();
		totalPaiArray [tempArry[1]] = msg.ReadByte ();
		superFanArray [tempArry[1]] = msg.ReadByte ();
		totalPaiArray [tempArry[2]] = msg.ReadByte ();
		superFanArray [tempArry[2]] = msg.ReadByte ();
		totalPaiArray [tempArry[3]] = msg.ReadByte ();
		superFanArray [tempArry[3]] = msg.ReadByte ();
		byte chuPaiCount = msg.ReadByte ();//自己出牌个数
		List<byte[]> listChuPai = new List<byte []> ();
		// Each entry is a four-byte array filled by ReadDate.
		for (int i = 0; i < chuPaiCount; i++) {
			byte[] chuPai = new byte[4];
			msg.ReadDate (ref chuPai);
			listChuPai.Add (chuPai);
		}
		//剩余操作
		byte byhHandCardMJState = msg.ReadByte ();
		byte oper = msg.ReadByte ();
		byte operPlayerIndex = Desk.GetPlayerIndexBySiteId (msg.ReadByte ());
		int oper_hujiao=msg.ReadInt32 ();
		byte oper_flag = msg.ReadByte ();
		int playerDelay = msg.ReadInt32 ();
		// The UI reconnect runs before GameRun.G_ReConnect receives the rebuilt state.
		UIShanghuopiaofen.Self.ReConncet(flagArray,SeatIDArray);

		GameRun.Self.G_ReConnect (pengCardNumArray, handPai, oper, operPlayerIndex, zhuangCard, chuCardNum, totalPaiArray, superFanArray, oper_hujiao, playerDelay, listChuPai, byhHandCardMJState, oper_flag);
	}
	void DealMsg_4_100 (MessageDate msg)
	{
		byte oper = msg.ReadByte ();
		GameRun.Self.currDeskData.rec4_100Cmd = oper;
		// Thanks to &&, MessageLogic.OnGameOver is called only when oper is 2.
		if (oper == 2 && MessageLogic.OnGameOver () == 0) {
			//取消准备
			uiMainOper.Self.ShowGameOper (2);
		}

	}
}
