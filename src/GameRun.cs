/*
 * Drives the mahjong table scene for the local seat: server-driven G_ methods and message handlers
 * update the shared currDeskData and mjHelper, then start coroutines that animate dealing,
 * drawing, discarding, melds and scoring through the sibling tile components. Seat index 0 is the
 * local player, so clickable tiles, operation checks and countdowns are only set up for seat 0.
 * The local discard is sent and animated on click, while other seats' discards arrive through
 * G_Oper. G_ReConnect rebuilds the same state from a flat record list without animation. G_Suanfen
 * starts scoring, which ends in G_SuanFenOver.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GameRun : MonoBehaviour
{
    /// <summary>
    /// Static instance set by the first GameRun to run Awake, or Start as a fallback; later
    /// instances leave it unchanged, so Self keeps pointing at the first one.
    /// </summary>
    private static GameRun self = null;
    public static GameRun Self
    {
        get { return GameRun.self; }
    }
    /// <summary>
    /// Tile components fetched from this same GameObject in Start; the G_ methods and coroutines
    /// use them directly, so they are null until Start has run.
    /// </summary>
    private DeskPai playerDeskPai;
    private HandsPai playerHandsPai;
    private DachuPai playerDachupai;
    private CpgPai playerCpgPai;
    private BuhuaPai playerBuhuaPai;

    /// <summary>
    /// Shared per-round table state (game state code, wall count, current tile, laizi arrays,
    /// doubling values, win flags) read and written by the handlers and coroutines below; G_Init
    /// only resets it when called with true.
    /// </summary>
    public DeskData currDeskData = new DeskData();
    [SerializeField]
    private CtrSaizi ctrSaizi;
    [SerializeField]
    private CtrDeskSeat deskSeat;
    [SerializeField]
    private CameraAni ctrCamera;
    [HideInInspector]
    public MJHelper mjHelper = new MJHelper();
    void Awake()
    {
        if (GameRun.self == null)
        {
            GameRun.self = this;
        }
    }
    void Start()
    {
        if (GameRun.self == null)
        {
            GameRun.self = this;
        }
        //===初始化组件实例
        this.playerDeskPai = this.GetComponent<DeskPai>();
        this.playerHandsPai = this.GetComponent<HandsPai>();
        this.playerDachupai = this.GetComponent<DachuPai>();
        this.playerCpgPai = this.GetComponent<CpgPai>();
        this.playerBuhuaPai = this.GetComponent<BuhuaPai>();
        //======
        //========注册事件
        this.playerHandsPai.eventsHandsPai += this.playerHandsPai_eventsHandsPai;

        MessageLogic.event_DecodeMsg_2_11 += MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_Desk += MessageLogic_event_Desk;
        MessageLogic.event_DeskPlayerChangeInfo += MessageLogic_event_DeskPlayerChangeInfo;
        MessageLogic.event_DecodeMsg_2_75 += MessageLogic_event_DecodeMsg_2_75;
        //=======

        String imgName = OperWWW.Room_AdName[(int)Hall.RoomIndex.hallIndex_majiang] ;
        string strAdURl = String.Format(GameConfig.URL_GameAdPic, GameConfig.GameId, imgName);
        // The string "false" in the room's ad name list means no ad; otherwise the image is
        // requested by local path and URL.
        if (imgName != "false")
        {
            Texture2D tex = null;
            try
            {
                // A texture returned here is applied at once, and GetimgCallback applies one the
                // same way when it reports success; any exception counts as no texture.
                tex = GameWWW.GetTexture(GameConfig.ImgDataPath + imgName, strAdURl, (int)Hall.RoomIndex.hallIndex_majiang, this.GetimgCallback);
            }
            catch (System.Exception)
            {
                tex = null;
            }

            if (tex != null)
            {
                ad_Material.material.mainTexture = tex;
                this.ad_Material.gameObject.SetActive( true );
            }
        }
    }
  

    /// <summary>
    /// Applies the ad only when ret is 0 and arg is the mahjong room index that Start passed; arg
    /// is unboxed with an int cast, so a non-int arg would throw.
    /// </summary>
    private void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        if (ret == 0 && (int)arg == (int)Hall.RoomIndex.hallIndex_majiang)
        {
            ad_Material.material.mainTexture = Tex;
            this.ad_Material.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 游戏结束，计算金币
    /// </summary>
    public void G_SuanFenOver()
    {
        // Returns the desk to game state 0, notifies MessageLogic that scoring and the game are
        // over, and refreshes all four seats' info panels.
        currDeskData.CurrGameState = 0;
        MessageLogic.OnSuanFenOver();
        MessageLogic.OnGameOver_NoTick();
        for (byte i = 0; i < 4; i++)
        {
            uiUserinfo.Self.SetUserInfo(i);
        }
        // rec4_100Cmd picks the next step: 1 sends message 4_100; any other value, including the 2
        // that desk event type 4 stores during scoring, shows the game operation panel, so a
        // deferred panel appears here.
        if (this.currDeskData.rec4_100Cmd == 1)
        {
            GameMsg.Self.SendMsg_4_100();
        }
        else
        {
            uiMainOper.Self.ShowGameOper(1);
        }
    }

    public void showPay()
    {
        // 金币低于房间下限时弹出购买面板
        long limitMoney = Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[Room.currRoomInfo.coinType].limitMin;
        // Only for gold: the pay panel opens when the local player's Coin0 is below the current
        // room's minimum for its coin type.
        if (Desk.Players[0].m_Coin0 < limitMoney && Room.currRoomInfo.coinType == (byte)CoinType.gold)
        {
            // 先判断是否弹出购买面板
            List<RoomType> rooms = Room.RoomList;
            Player p = Desk.Players[0];
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i].RoomState >= 0)
                {
                    if (Room.checkCanEnterRoom(p, rooms[i],true))
                    {
                        break;
                    }
                }
            }
            UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], (int)CoinType.gold, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex));
        }
    }
    public void G_CameraAni()
    {
        this.ctrCamera.Begin();
    }
    /// <summary>
    /// Resolves both uids to seat indexes, leaving -1 when a uid matches no desk player, then
    /// dispatches on itemid; ids 1, 2 and unknown ids do nothing.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_75(int itemid, int num, int effictid, int use_uid, int usetarget_uid, int cointype, int coinval, int len, string desc)
    {
        Player user = Desk.GetPlayerByID(use_uid);
        Player target = Desk.GetPlayerByID(usetarget_uid);
        int userIndex = -1;
        int targetIndex = -1;
        if (user != null)
        {
            userIndex = user.PlayerIndex;
        }
        if (target != null)
        {
            targetIndex = target.PlayerIndex;
        }
        switch (itemid)
        {
            case 1:
                break;
            case 2:
                break;
            case 3://加倍
                // Stores num as the user's doubling value, skipped when the user is not at the
                // desk; uiUserinfo later shows JiaBeiVal, for example in playFapaiAni.
                if (userIndex > -1)
                {
                    currDeskData.JiaBeiVal[userIndex] = num;
                }
                break;
            case 4://禁言
                {
                    // Chat is muted only when the target is the local player, while the effect
                    // plays regardless, with -1 passed for any seat not found.
                    if (usetarget_uid == Desk.Players[0].Uid)
                    {
                        UIFrmGameChat.Self.NoChat(1, user);
                    }
                    uiEffObj.Self.ShowEff(userIndex, targetIndex, itemid, 0);
                }
                break;
            case 5:
                {
                    // Items 5 and 6 pass coinval as the effect's last argument, where item 4
                    // passes 0.
                    uiEffObj.Self.ShowEff(userIndex, targetIndex, itemid, coinval);
                }
                break;
            case 6:
                {
                    uiEffObj.Self.ShowEff(userIndex, targetIndex, itemid, coinval);
                }
                break;
            default:
                break;
        }
    }
    private void Rec_Gift(string desc)
    {
        UIManage.Self.ShowAllSuccesTips(desc, 3);
    }

    #region 玩家牌的事件
    /// <summary>
    /// 玩家牌的点击事件
    /// </summary>
    private void playerHandsPai_eventsHandsPai(Majiang val, int way)
    {
        switch (way)
        {
            case 0://点击
                SoundHelper.Self.PlaySound("mouseClick");
                // A click only discards when the hand allows it, so clicks outside seat 0's turn
                // just play the sound.
                if (this.playerHandsPai.CanChupai)
                {
                    // Discarding leaves listening mode, so hovering no longer previews waits after
                    // this.
                    chaTingClick = false;
                    // G_Oper skips playDapaiAni for seat 0's OPER_CHUPAI, so this click path, also
                    // used by DaojishiOver, is where the local discard animates.
                    GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, val.PaiVal, 0);
                    uiGameOper.Self.Hide();
                    PaiArr.ReColor();
                    PaiArr.UnLockColor();
                    StartCoroutine(this.playDapaiAni(0, val.PaiVal));
                }
                break;
            case 1://移动到
                
                val.ISelected = true;

                SoundHelper.Self.PlaySound("mouseIn");
                //找出桌面上的牌的位置
                this.playerDachupai.FindPaiChangecol(val.PaiVal);
                this.playerCpgPai.FindPaiChangecol(val.PaiVal);
                if (chaTingClick)
                {
                    // Only the first OPER_TING entry in CurrOper is consulted and the loop stops
                    // there either way; hovering a tile that is not a key in its tingPaiDic shows
                    // nothing.
                    foreach (PlayerOper item in mjHelper.CurrOper)
                    {
                        if (item.Oper == PaiOper.OPER_TING)
                        {
                            if (item.tingPaiDic.ContainsKey(val.PaiVal))
                            {
                                uiGameOper.Self.showTingArr(item.tingPaiDic[val.PaiVal]);
                            }
                            break;
                        }
                    }
                }
                break;
            case 2://移动离开
                val.ISelected = false;
                PaiArr.ReColor();
                if (chaTingClick)
                {
                    uiGameOper.Self.HideShowTing();
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region 消息回调函数
    void MessageLogic_event_DecodeMsg_2_11(int ret, int opt, CurrRoomInfo roomInfo, string desc)
    {
        // Only ret 1 with opt 2 clears the main panel, countdown and tips; other results are
        // ignored here.
        if (ret == 1 && opt == 2)
        {
            uiMainOper.Self.Hide();
            uiDaojishi.Self.Hide();
            UIManage.Self.GetFrm<UIFrmTips>().Hide();
        }
    }
    void MessageLogic_event_DeskPlayerChangeInfo(Player p, int type)
    {
        switch (type)
        {
            case 21:
                // 开心场，其他玩家离开后隐藏该玩家的信息
                if (Desk.DeskType == 1)
                {
                    if (p.PlayerIndex != 0)
                    {
                        uiUserinfo.Self.HideUser(p.PlayerIndex, false);
                    }
                }
                break;
            case 20:
                // 开心场，玩家返回，显示该玩家的信息
                if (Desk.DeskType == 1)
                {
                    uiUserinfo.Self.ShowUserInfo(p.PlayerIndex);
                }
                break;
            case 0:
                // Refresh is suppressed while MessageLogic.IsInSuanFen is set; G_SuanFenOver
                // refreshes all four seats when scoring ends.
                if (!MessageLogic.IsInSuanFen) { uiUserinfo.Self.SetUserInfo(p.PlayerIndex); }
                break;
            default:
                break;
        }
    }
    void MessageLogic_event_Desk(int type, string desc)
    {
        switch (type)
        {
            case 1://准备
                // The ready message 4_1 is sent here only when G_SuanFenOverState is 8; a DeskType
                // other than 0 also shows the desk password tip and keeps the game panel open.
                if(MessageLogic.G_SuanFenOverState == 8)
                {
                    GameMsg.Self.SendMsg_4_1(true);
                }
                if (Desk.DeskType == 0)
                {
                    uiMainOper.Self.Hide();
                }
                else
                {
                    UIManage.Self.GetFrm<UIFrmTips>().Show(String.Format(ConstString.Constring.strCreateDeskTip, Desk.DeskPwd));
                    uiMainOper.Self.ShowGameOper(1);
                }
                break;
            case 2:
                GameMsg.Self.SendMsg_4_1(true);
                UIManage.Self.GetFrm<UIFrmTips>().Hide();
                break;
            case 4:
                // Outside scoring (state 3, set by G_Suanfen) the panel shows at once; during
                // scoring the request is parked as rec4_100Cmd = 2 and G_SuanFenOver shows it.
                if (currDeskData.CurrGameState != 3)
                {
                    uiMainOper.Self.ShowGameOper(1);
                }
                else
                {
                    currDeskData.rec4_100Cmd = 2;
                }
                break;
            case 5:
                // This case alone null-checks uiMainOper.Self before hiding it.
                if(uiMainOper.Self != null)
                {
                    uiMainOper.Self.Hide();
                }
                break;
            default:
                break;
        }
    }
    #endregion
    #region 公共属性


    public bool CanChupai
    {
        get { return this.playerHandsPai.CanChupai; }
    }

    public void ActiveOperPai(PlayerOper oper)
    {
        // Other operations activate the matching hand tiles; OPER_TING instead locks tiles through
        // LockOperPai and turns on chaTingClick so hovering previews waits until a discard or
        // G_Init.
        if(oper.Oper != PaiOper.OPER_TING)
        {
            this.playerHandsPai.ActiveOperPai(oper.Pai, oper.Oper);
        }
        else
        {
            this.playerHandsPai.LockOperPai(oper);
            chaTingClick = true;
        }
    }

    public void G_Open3DAni(bool val)
    {
        ctrCamera.Open_Acc_Camera(val);
    }
    public Majiang GetHupaiLookAt(byte playerindex)
    {
        return playerHandsPai.GetHupaiLookAt(playerindex);
    }
    #endregion
    #region 公共方法
    #region 等待倒数计时完毕
    public void DaojishiOver()
    {
        // Countdown expiry plays a random hand tile through the click path, so nothing is sent
        // unless CanChupai is true.
        playerHandsPai_eventsHandsPai(this.playerHandsPai.GetMyHandRandomPai(), 0);
        PaiArr.ReColor();
    }
    #endregion
    #region 游戏开始之前的状态清理
    public void G_Init(bool caifu)
    {
        // Resets every tile component and mjHelper for a new round; currDeskData is kept unless
        // caifu is true, so G_Begin's G_Init(false) preserves values such as JiaBeiVal, CaifuPower
        // and DeskDijin.
        this.playerDeskPai.Init();
        this.playerHandsPai.Init();
        this.playerDachupai.Init();
        this.playerCpgPai.Init();
        this.playerBuhuaPai.Init();
        this.mjHelper.Init();
        if(caifu )
        {
            currDeskData.Init();
        }
        this.deskSeat.Init();
        this.chaTingClick = false;
        uiGameOper.Self.Hide();
        uiLaizi.Self.Init();
        if (Desk.DeskType == 0)
        {
            // Seat panels reset here only on DeskType 0 when the local player's Deskid is below 1.
            if (Desk.Players[0].Deskid < 1)
            {
                uiUserinfo.Self.Init();
            }
        }
        GameMsg.Self.showJiabei = true;
    }
    #endregion
    #region 玩家准备
    public void G_PlayerReady(byte playerindex, byte state)
    {
        Desk.Players[playerindex].State = state;
    }
    #endregion
    #region 游戏开始，发牌
    public void G_Begin(byte zhuangIdx, byte[] saizi, List<byte> paiArr)
    {
        // The waiting state skips the reset here; any other state clears the table before dealing.
        if (currDeskData.CurrGameState != (int)DeskOper.DESK_WAITZG)
        {
            G_Init(false);
        }
        uiUserinfo.Self.Init();
        UIFrmGameChat.Self.NoChat(0, null);
        MessageLogic.OnGameStart();
        uiMainOper.Self.GameBegin();

        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        // A reconnecting local player skips the camera's LaiziEnd.
        if (!Desk.Players[0].IsReConnect)
        {
            ctrCamera.LaiziEnd(0.5f);
        }
        // State 2 is set before the deal animation starts, so handlers checking CurrGameState
        // already see 2 while dealing plays.
        currDeskData.CurrGameState = 2;
        // mjHelper and the hand component both receive the same paiArr before playFapaiAni hands
        // it out visually.
        this.mjHelper.AddPai(paiArr);
        this.playerDeskPai.SetSaiziArr(zhuangIdx, saizi);
        this.playerHandsPai.SetPlayerHandsPai(0, paiArr);
        StartCoroutine(this.playFapaiAni(zhuangIdx, saizi));

        DayTaskWWW.Self.Begin();
    }
    #endregion
    #region 翻赖子
    public void G_Fanlaizi(byte pizi, List<byte> laiziArr, List<byte> gangArr)
    {
        // The arrays are stored in currDeskData before the coroutine starts because
        // playFanlaiziAni reads LaiziArr and GangArr at its end for uiLaizi.
        mjHelper.SetLaizi(laiziArr, gangArr);
        PaiArr.SetLaizi(laiziArr, gangArr);
        currDeskData.LaiziArr = laiziArr;
        currDeskData.GangArr = gangArr;
        currDeskData.LaiziPi = pizi;
        StartCoroutine(this.playFanlaiziAni(pizi));
    }
    #endregion
    #region 开财
    public void G_SetCaifu(int caifu, int zhuozidijin)
    {
        currDeskData.CaifuPower = caifu;

        // Desk base is the table base times the caifu multiplier; e.g. zhuozidijin 100 with caifu
        // 3 gives DeskDijin 300. G_ReConnect computes it the same way.
        currDeskData.DeskDijin = zhuozidijin * caifu;
        uiBtnFunction.Self.ShowDijin();
        uiBtnFunction.Self.ShowDijinAni();
    }
    #endregion
    #region 轮到某个玩家起牌
    /// <param name="playerIndex"></param>
    /// <param name="oper"></param>
    /// <param name="pai">0表示摸牌，其他等于打出的牌.杠别人也下发0</param>
    /// <param name="leftnum">剩余牌(不包含即将摸到的非杠牌)</param>
    public void G_Qipai(byte playerIndex, PaiOper oper, byte pai, int leftnum)
    {

        currDeskData.DeskLeftPai = leftnum;
        // CurrPaiVal is cleared on every new turn, and the seat indicator and wall count update
        // before either branch.
        currDeskData.CurrPaiVal = 0;
        currDeskData.CurrPlayerIndex = playerIndex;
        this.deskSeat.ShowLeft(currDeskData.DeskLeftPai);
        this.deskSeat.ShowOper(playerIndex);
        // For seat 0 with a non-zero pai, mjHelper takes the tile before any animation and
        // FlgNeedGuoZhuang is cleared.
        if (playerIndex == 0 && pai != 0)
        {
            currDeskData.FlgNeedGuoZhuang = false;
            mjHelper.AddPai(oper, pai);
        }
        // pai 0 has no draw animation: the desk wall is hidden, hand events reopen, and for seat 0
        // self-draw checks run on hand slot 13 with an 8-second countdown.
        if (pai == 0)
        {
            this.playerDeskPai.Hide();
            this.playerHandsPai.OpenEvents(true);
            if (playerIndex == 0)
            {
                mjHelper.CheckOperZimo(this.playerHandsPai.GetPlayerPai(0)[13], currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(false, pai);
                uiDaojishi.Self.ShowOper((byte)DaojishiType.GameOperDaojishi, 8f);
            }

        }
        else
        {

            // Seat 0's checks for this case run inside playQipaiAni after the tile lands.
            StartCoroutine(this.playQipaiAni(playerIndex, oper, pai));
            
        }
    }
    #endregion
    #region 游戏内玩家执行某个操作
    public void G_Oper(byte playerIndex, PaiOper oper, byte pai,byte hold)
    {
        // Common feedback runs for every operation first (countdown hidden, mjHelper updated,
        // effect, sound, seat highlight, daily-task tracking, camera shake for seat 0); the switch
        // then picks the animation.
        uiDaojishi.Self.Hide();
        this.mjHelper.Oper(playerIndex, oper, pai,hold);
        EffectHelper.Self.ShowOperEffect(playerIndex, oper);
        SoundHelper.Self.PlayOper(playerIndex, oper,pai);
        this.deskSeat.ShowOper(playerIndex);
        DayTaskWWW.Self.Oper(playerIndex, oper, pai);
        if(playerIndex == 0)
        {
            ctrCamera.Shake(oper);
        }
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI:
                // Seat 0's discard is skipped because the click handler already animated it.
                if (playerIndex != 0)
                {
                    StartCoroutine(this.playDapaiAni(playerIndex, pai));
                }
                break;
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
            case PaiOper.OPER_PENG:
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_AGANG:
                StartCoroutine(this.playOperAni(playerIndex, oper, pai));
                // BGANG records its tile as CurrPaiVal; when another seat made it, playOperAni
                // lets seat 0 check CheckOperQG.
                if(oper == PaiOper.OPER_BGANG)
                {
                    currDeskData.CurrPaiVal = pai;
                }
                break;
            // PIZI, LAIZIG and BUHUA tiles go to the buhua area through playLzgangAni rather than
            // the meld area.
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
                StartCoroutine(this.playLzgangAni(playerIndex, oper, pai));
                break;
            case PaiOper.OPER_BUHUA://播放补花
                StartCoroutine(this.playLzgangAni(playerIndex, oper, pai));
                break;
            case PaiOper.OPER_TING:
                break;
            case PaiOper.OPER_JIABEI:
                break;
            case PaiOper.OPER_HU:
                // Once HaveHupai[0] is set, playDapaiAni answers other seats' discards with
                // OPER_GUO instead of checking operations.
                currDeskData.HaveHupai[playerIndex] = true;
                playerHandsPai.winIndex = playerIndex;
                playerHandsPai.huPai = pai;
                playerHandsPai.PlayerHuAni(playerIndex, pai);
                this.playerDachupai.Hide(true);
                uiGameOper.Self.ShowTingBtn(false);
                break;
            case PaiOper.OPER_ZHAHU:
                PaiArr.ReColor();
                break;
            default:
                break;
        }
    }
    #endregion
    #region 游戏进入算分
    public void G_Suanfen(SuanfenRet sf)
    {
        uiGameOper.Self.Hide();
        MessageLogic.OnGameSuanFen();
        // State 3 marks scoring; desk event type 4 checks it to defer the game panel.
        currDeskData.CurrGameState = 3;
        uiMainOper.Self.Hide();
        // For a win, the first winner's hand, buhua and meld tiles are copied into sf for the
        // scoring screen; isHuangzhuang plays the huangzhuang coroutine, which ends with
        // G_SuanFenOver.
        if (!sf.isHuangzhuang)
        {
            sf.hands = playerHandsPai.GetPlayerPai(sf.WinnerIndex[0]);
            sf.buhua = playerBuhuaPai.GetPlayerPai(sf.WinnerIndex[0]);
            sf.cpg = playerCpgPai.GetPlayerPai(sf.WinnerIndex[0]);
            StartCoroutine(this.playSuanfenAni(sf));
        }
        else
        {
            StartCoroutine(this.huangzhuang());
        }
        DayTaskWWW.Self.Suanfen(sf);
        uiBtnFunction.Self.Init();
    }
    #endregion
    #region 游戏重连
    public void G_ReConnect(byte[] hands, List<byte> mypai, byte leftNum, byte zhuangidx, byte[] saizi, byte[] que,
        byte[] hupai, byte[] dianpao, int caifu, int dijin, List<byte[]> dachuArr, byte waitfor, byte lastpai)
    {
        //数据初始化
        int dachuPaiCount = dachuArr.Count;
        // Counts gang and buhua-type records and is passed to playerDeskPai.ReConncet.
        int hhCount = 0;//杠碰吃
        MessageLogic.OnGameStart();
        uiMainOper.Self.Hide();
        uiUserinfo.Self.Reconnect();
        this.currDeskData.CaifuPower = caifu;
        this.currDeskData.DeskDijin = dijin * caifu;
        // siteArr maps a record's site id to a player index; the same loop restores doubling and
        // mute values per player index.
        byte[] siteArr = new byte[4];
        for (byte i = 0; i < 4; i++)
        {
            siteArr[i] = Desk.GetPlayerIndexBySiteId(i);
            currDeskData.JiaBeiVal[i] = Desk.Players[i].JiabeiNum;
            currDeskData.JinYan[i] = Desk.Players[i].JinYan;
        }
        // The local player's mute is reapplied with no user attached.
        if(Desk.Players[0].JinYan == 1)
        {
            UIFrmGameChat.Self.NoChat(1, null);
        }

        uiUserinfo.Self.ReShowUserBei(currDeskData.JiaBeiVal);
        uiBtnFunction.Self.ReShow();
        G_CameraAni();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();

        this.deskSeat.ShowZhuang(zhuangidx);
        List<byte>[] dachu = new List<byte>[4];
        List<byte>[] buhua = new List<byte>[4];
        List<byte>[] cpg = new List<byte>[4];
        List<PaiOper>[] cpgoper = new List<PaiOper>[4];
        for (int i = 0; i < 4; i++)
        {
            dachu[i] = new List<byte>();
            buhua[i] = new List<byte>();
            cpg[i] = new List<byte>();
            cpgoper[i] = new List<PaiOper>();
        }   
        for (int i = 0; i < dachuPaiCount; i++)
        {
            // Records with oper 0 are skipped; the meld cases set oper 0 on the records they
            // consume, so those follow-on records are not processed again.
            if (dachuArr[i][0] > 0)
            {
                PaiOper oper = (PaiOper)dachuArr[i][0];
                byte playerIndex = siteArr[dachuArr[i][1]];
                byte playerIndex2;
                byte val = dachuArr[i][2];
                switch (oper)
                {
                    case PaiOper.OPER_CHUPAI:
                        dachu[playerIndex].Add(val);
                        this.mjHelper.Re_Oper(playerIndex, oper, val, 0);
                        break;
                    case PaiOper.OPER_CHI_L:
                    case PaiOper.OPER_CHI_M:
                    case PaiOper.OPER_CHI_R:
                    case PaiOper.OPER_PENG:
                        {
                            // For chi and peng the claiming seat is the site of the next record,
                            // and records i+1 and i+2 are consumed.
                            playerIndex2 = siteArr[dachuArr[i+1][1]];
                            byte valchi = val;
                            // For val below 5 the neighbours wrap within 1 to 4: e.g. val 3 gives
                            // valleft 4, valmid 1, valright 2, so CHI_L stores 3, CHI_R stores 1
                            // and CHI_M stores 2.
                            if (val < 5)
                            {
                                byte valleft = (byte)(val+1);
                                byte valmid = (byte)(val + 2);
                                byte valright = (byte)(val + 3);
                                if (valleft > 4) { valleft -= 4; }
                                if (valmid > 4) { valmid -= 4; }
                                if (valright > 4) { valright -= 4; }
                                if (oper == PaiOper.OPER_CHI_L)
                                {
                                    valchi = val;
                                }
                                if (oper == PaiOper.OPER_CHI_R)
                                {
                                    valchi = valmid;
                                }
                                if (oper == PaiOper.OPER_CHI_M)
                                {
                                    valchi = valright;
                                }
                            }
                            else
                            {
                                // Otherwise the smallest tile of this record and the next two is
                                // stored; e.g. values 7, 5, 6 store 5.
                                if(dachuArr[i+1][2] < valchi)
                                {
                                    valchi = dachuArr[i + 1][2];
                                }
                                if (dachuArr[i + 2][2] < valchi)
                                {
                                    valchi = dachuArr[i + 2][2];
                                }
                            }
                            cpg[playerIndex2].Add(valchi);
                            cpgoper[playerIndex2].Add(oper);
                            dachuArr[i + 1][0] = 0;
                            dachuArr[i + 2][0] = 0;
                            this.mjHelper.Re_Oper(playerIndex2, oper, valchi, 0);
                            playerIndex2 = siteArr[dachuArr[i + 1][1]];
                        }
                        break;
                    case PaiOper.OPER_MGANG:
                        {
                            // MGANG is credited to the next record's seat and consumes the next
                            // three records.
                            playerIndex2 = siteArr[dachuArr[i + 1][1]];
                            cpg[playerIndex2].Add(val);
                            cpgoper[playerIndex2].Add(oper);
                            dachuArr[i + 1][0] = 0;
                            dachuArr[i + 2][0] = 0;
                            dachuArr[i + 3][0] = 0;
                            hhCount++;
                            this.mjHelper.Re_Oper(playerIndex2, oper, val, 0); 
                        }
                        break;
                    case PaiOper.OPER_BGANG:
                        // BGANG is a single record credited to its own seat and consumes nothing.
                        cpg[playerIndex].Add(val);
                        cpgoper[playerIndex].Add(oper);
                        hhCount++;
                        this.mjHelper.Re_Oper(playerIndex, oper, val, 0);
                        break;
                    case PaiOper.OPER_AGANG:
                        cpg[playerIndex].Add(val);
                        cpgoper[playerIndex].Add(oper);
                        // AGANG is credited to its own seat and consumes the next three records.
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        dachuArr[i + 3][0] = 0;
                        hhCount++;
                        this.mjHelper.Re_Oper(playerIndex, oper, val, 0); 
                        break;
                    case PaiOper.OPER_PIZI:
                    case PaiOper.OPER_LAIZIG:
                    case PaiOper.OPER_BUHUA:
                        // These tiles go to the seat's buhua list rather than its melds.
                        buhua[playerIndex].Add(val);
                        hhCount++;
                        this.mjHelper.Re_Oper(playerIndex,oper, val, 0);
                        break;
                    default: break;
                }
            }

        }
        // nextPlayer stays 100 unless waitfor is above 1, in which case it is the seat of the last
        // record.
        byte nextPlayer = 100;
        if(waitfor >1)
        {
            nextPlayer = siteArr[dachuArr[dachuArr.Count - 1][1]];
        }
        // Components are rebuilt from the collected lists; mjHelper receives only seat 0's melds.
        this.playerHandsPai.ReConncet(hands, mypai, hupai, dianpao);
        this.playerCpgPai.ReConnect(cpg, cpgoper);
        this.playerBuhuaPai.ReConncet(buhua);
        this.playerDeskPai.ReConncet(zhuangidx, saizi, leftNum, hhCount, 0);
        this.playerDachupai.ReConncet(dachu, nextPlayer);
        this.mjHelper.ReConncet(null, null, mypai, cpg[0], cpgoper[0]);
        for (byte i = 0; i < 4;i++ )
        {
            // A non-zero hupai entry marks that seat as having won, which playDapaiAni checks for
            // seat 0.
            if(hupai[i] >0)
            {
                currDeskData.HaveHupai[i] = true;
            }
        }
        // waitfor 1 resumes seat 0's turn with self-draw checks on lastpai and an 8-second
        // countdown; waitfor 2 answers with OPER_GUO at once.
        if (waitfor == 1)
        {
            currDeskData.DeskLeftPai = leftNum;
            mjHelper.CheckOperZimo(lastpai, leftNum);
            uiGameOper.Self.CheckOper(false, lastpai);
            uiDaojishi.Self.ShowOper((byte)DaojishiType.GameOperDaojishi, 8f);
        }
        else if(waitfor == 2)
        {
            GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO,0,0);
        }
    }
    #endregion
    #region 播放算分动画
    IEnumerator playSuanfenAni(SuanfenRet sf)
    {
        // Timeline: 1 s, first tile step with camera focus only for a single winner, 3 s, camera
        // back and seat 0's panel hidden, second step, 1.5 s, then scoring panel and sound, 5.5 s
        // in all.
        yield return new WaitForSeconds(1f);
        this.playerHandsPai.PlayDaoPaiAnim(1);
        if(sf.WinnerIndex.Count ==1)
        {
            this.ctrCamera.LaiziBegin(this.playerHandsPai.GetLookAtPai().transform, 0.5f);
        }
       
        yield return new WaitForSeconds(3f);
        this.ctrCamera.LaiziEnd2(0.5f);
        uiUserinfo.Self.HideUser(0, false);
        this.playerHandsPai.PlayDaoPaiAnim(2);
        yield return new WaitForSeconds(1.5f);
        uiSuanfen.Self.ShowSuanfen(sf, true);
        SoundHelper.Self.PlaySound("hupai");
    }
    public void G_SetLeftPai(List<byte>[] PlayerHandpai, List<byte>[] PlayeragangPai, List<byte> DeskPai,byte[] lastpai)
    {
        // Remaining hands and last tiles go to the hand component and gang tiles to the meld
        // component.
        this.playerHandsPai.SetLeftPai(PlayerHandpai, lastpai);
        this.playerCpgPai.SetLeftPai(PlayeragangPai);
    }

    IEnumerator huangzhuang()
    {
        // The effect lasts 5 s, but G_SuanFenOver runs 3 s in, after 1 s, tile step 3 and 2 s
        // more.
        EffectHelper.Self.ShowEffect(EffectNameIndex.Huang, this.gameObject.transform, 5f);
        yield return new WaitForSeconds(1f);
        this.playerHandsPai.PlayDaoPaiAnim(3);

        yield return new WaitForSeconds(2f);
        G_SuanFenOver();
    }
    #endregion
    #region 播放翻赖子的动画
    IEnumerator playFanlaiziAni(byte pizi)
    {
        float aniDeltaTime = 0.7f;
        // The revealed tile starts at the wall head's position and rotation, flips, and moves
        // after 0.7 s; the camera focuses on it for 2 s, and seat 0's laizi marks and sort happen
        // 3.3 s in, before uiLaizi shows.
        Transform headpos = this.playerDeskPai.Head.transform;
        this.playerDeskPai.Fapai(1, true);
        this.playerDeskPai.LaiziPi.PaiVal = pizi;
        this.playerDeskPai.LaiziPi.transform.position = headpos.position;
        this.playerDeskPai.LaiziPi.transform.rotation = headpos.rotation;
        this.playerDeskPai.LaiziPi.Visible = true;
        this.playerDeskPai.LaiziPi.PlayAni(MjAni.mjTurnOverAni, true);
        yield return new WaitForSeconds(aniDeltaTime);
        this.playerDeskPai.UpdateLaiziPos(true);
        yield return new WaitForSeconds(0.1f);
        ctrCamera.LaiziBegin(this.playerDeskPai.LaiziPi.transform, 0.5f);
        yield return new WaitForSeconds(2f);
        ctrCamera.LaiziEnd(0.5f);
        yield return new WaitForSeconds(0.5f);
        this.playerHandsPai.SetLaiziFlg(0);
        this.playerHandsPai.SortHandsPai(0, true);
        uiLaizi.Self.Show(currDeskData.LaiziArr, currDeskData.GangArr);
        yield return new WaitForSeconds(0.5f);
    }
    #endregion
    #region 播放发牌动画
    IEnumerator playFapaiAni(byte zhuangIdx, byte[] saizi)
    {
        // Deals three rounds of four turns, four tiles per turn, starting at the dealer and
        // rotating with (idx + 1) % 4; e.g. dealer 2 serves 2, 3, 0, 1. Hand slots start at 1, 5
        // and 9 per round.
        float aniDeltaTime = 0.1f;
        uiGameBegin.Self.Hide();
        yield return new WaitForSeconds(1f);
        uiUserinfo.Self.ShowUserBei(currDeskData.JiaBeiVal);
        yield return new WaitForSeconds(1f);
        this.deskSeat.ShowZhuang(zhuangIdx);
        SoundHelper.Self.PlaySound("begin");
        yield return new WaitForSeconds(0.5f);
        this.playerDeskPai.Show();
        this.ctrSaizi.Play(saizi[0], saizi[1], 1.5f, true);
        SoundHelper.Self.PlaySound("saizi");
        yield return new WaitForSeconds(1.5f);
        //发13张牌
        for (int i = 0; i < 3; i++)
        {
            for (int k = 0; k < 4; k++)
            {
                this.playerDeskPai.Fapai(4, true);
                this.playerHandsPai.Fapai(zhuangIdx, i * 4 + 1, 4);
                zhuangIdx = (byte)((zhuangIdx + 1) % 4);
                yield return new WaitForSeconds(aniDeltaTime);
            }
        }
        //先手抓牌
        this.playerDeskPai.Fapai(0);
        this.playerDeskPai.Fapai(3);
        this.playerHandsPai.Fapai(zhuangIdx, 13, 1);
        this.playerHandsPai.Fapai(zhuangIdx, 0, 1);
        zhuangIdx = (byte)((zhuangIdx + 1) % 4);
        yield return new WaitForSeconds(aniDeltaTime);
        for (int i = 0; i < 3; i++)
        {
            this.playerDeskPai.Fapai(1, true);
            this.playerHandsPai.Fapai(zhuangIdx, 13, 1);
            zhuangIdx = (byte)((zhuangIdx + 1) % 4);
            yield return new WaitForSeconds(aniDeltaTime);
        }
        // Message 4_10 is sent once the deal animation ends, and seat 0's hand is sorted 1 s
        // later.
        GameMsg.Self.SendMsg_4_10();
        yield return new WaitForSeconds(1f);
        this.playerHandsPai.SortHandsPai(0,false);
    }
    #endregion
    #region 播放起牌动画
    IEnumerator playQipaiAni(byte playerIndex, PaiOper oper, byte pai)
    {
        // Clears discards and waits a frame before drawing; gang, PIZI, LAIZIG and BUHUA draws
        // pass false to Fapai, while normal and HAIDILAO draws pass true.
        this.playerDachupai.ClearDachu();
        yield return 1;
        // OPER_NULL is a normal draw from the wall.
        if (oper == PaiOper.OPER_NULL)
        {
            this.playerDeskPai.Fapai(1, true);
            this.playerHandsPai.Qipai(playerIndex, oper, pai);
        }
        else if (oper == PaiOper.OPER_HAIDILAO)
        {
            this.playerDeskPai.Fapai(1, true);
            this.playerHandsPai.Qipai(playerIndex, oper, pai);
            if (playerIndex == 0)
            {
                this.playerHandsPai.OpenEvents(false);
            }
        }
        else if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG || oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG || oper == PaiOper.OPER_BUHUA)
        {
            this.playerDeskPai.Fapai(1, false);
            this.playerHandsPai.Qipai(playerIndex, oper, pai);
            if (playerIndex == 0)
            {
                this.playerHandsPai.OpenEvents(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        // Seat 0 then gets checks: HAIDILAO uses CheckHaidinao with no countdown and leaves hand
        // events closed; other draws check self-draw operations, start the 8-second countdown and
        // reopen events 0.2 s later.
        if (playerIndex == 0)
        {
            if (oper == PaiOper.OPER_HAIDILAO)
            {
                this.mjHelper.CheckHaidinao(pai);
                uiGameOper.Self.CheckOper(true, pai);
            }
            else
            {
                this.mjHelper.CheckOperZimo(pai, currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(false, pai);
                uiDaojishi.Self.ShowOper((byte)DaojishiType.GameOperDaojishi, 8f);
                yield return new WaitForSeconds(0.2f);
                this.playerHandsPai.OpenEvents(true);
            }
        }

    }
    #endregion
    #region 播放特殊操作的动画(吃碰杠)
    IEnumerator playOperAni(byte playIndex, PaiOper oper, byte pai)
    {

        //固定动作，不可中断
        this.playerHandsPai.HideOperPai(playIndex, oper, pai);
        this.playerCpgPai.ShowOper(playIndex, oper, pai,true);
        this.playerHandsPai.SortHandsPai(playIndex, false);
        if (oper != PaiOper.OPER_BGANG)
        {
            this.playerDachupai.Hide();
        }
        yield return 1;
        // After one frame, seat 0 with a tile to play checks operations without hu and starts the
        // countdown; when another seat made BGANG, seat 0 checks CheckOperQG against
        // PaiArr.CurrDachuPai.
        if (playIndex == 0 && this.playerHandsPai.CanChupai)
        {
            mjHelper.CheckOperNoHu(currDeskData.DeskLeftPai);
            uiGameOper.Self.CheckOper(false, pai);
            uiDaojishi.Self.ShowOper((byte)DaojishiType.GameOperDaojishi, 8f);
        }
        else if (playIndex != 0 && oper == PaiOper.OPER_BGANG)
        {
            mjHelper.CheckOperQG(PaiArr.CurrDachuPai);
            uiGameOper.Self.CheckOper(true, pai);
        }
    }

    #endregion
    #region 播放打牌动画
    IEnumerator playDapaiAni(byte playIndex, byte val)
    {
        
        // CurrPaiVal is set before the tile moves from hand to discards; the sort 0.1 s later
        // passes true for seats other than 0.
        currDeskData.CurrPaiVal = val;
        this.playerHandsPai.Chupai(playIndex, val);
        this.playerDachupai.Chupai(playIndex, val);
        yield return new WaitForSeconds(0.1f);
        this.playerHandsPai.SortHandsPai(playIndex, playIndex != 0);
        if (playIndex != 0)
        {
            if (!currDeskData.HaveHupai[0])
            {
                mjHelper.CheckOper(PaiArr.CurrDachuPai, currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(true, val);
            }
            else {
                GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, val, 0);
            }
        }
    }
    #endregion
    #region 播放赖子杠
    IEnumerator playLzgangAni(byte playIndex, PaiOper oper, byte pai)
    {
        // Same steps as playOperAni but the tile goes to the buhua area and no checks run.
        this.playerHandsPai.HideOperPai(playIndex, oper, pai);
        this.playerBuhuaPai.ShowOper(playIndex, oper, pai);
        this.playerHandsPai.SortHandsPai(playIndex, false);
        yield return 1;

    }
    #endregion
    /// <summary>
    /// True while seat 0 is in listening mode after ActiveOperPai with OPER_TING; hover then
    /// previews waits from mjHelper.CurrOper.
    /// </summary>
    private bool chaTingClick = false;

    public int GetDeskNoShow(byte val)
    {
        return mjHelper.GetDeskNoShow(val);
    }
    #endregion
    public void Hide()
    {
        // Deactivating the GameObject also stops coroutines running on this component, such as the
        // deal or scoring animations.
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// Renderer whose material's main texture receives the room ad image, and which is activated
    /// once a texture arrives.
    /// </summary>
    [SerializeField]
    private Renderer ad_Material;

   
}
