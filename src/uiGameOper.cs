/*
 * Shows the local player's options from GameRun.Self.mjHelper.CurrOper, one uiGameOperBtn per
 * option, with ting on its own button. Every exit path sends a 4_21 message through GameMsg: a
 * clicked option, a pass, or a pass when the countdown ends. The onDiscard flag set in CheckOper
 * decides the rest. For another player's discard, a pass is sent to the server and the uiDaojishi
 * countdown is shown and later hidden. On the player's own turn, a pass only hides the panel, and
 * a timeout goes to GameRun.DaojishiOver.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The local player's options (chow, pong, kong, win, ting...) with a pass button, and the tiles a
/// ting would wait on.
/// </summary>
public class uiGameOper : MonoBehaviour {

    private static uiGameOper self = null;
    public static uiGameOper Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private GameObject objOper;         // 按钮面板
    [SerializeField]
    private uiGameOperBtn[] btnOpers;   // 吃碰杠胡按钮
    [SerializeField]
    private GameObject btnTing;         // 听
    [SerializeField]
    private GameObject objTing;         // 听牌提示
    [SerializeField]
    private UILabel txtTing;

    /// <summary>
    /// Kept from CheckOper for OperClick, sm_guo_click and DaojishiOver, which can run long after
    /// the call.
    /// </summary>
    private bool onDiscard;             // 别人打出的牌
    private byte currPai;
    private PlayerOper tingOper;

    void Awake()
    {
        if (self == null)
            self = this;
        Hide();
    }

    /// <summary>
    /// Shows the options in MJHelper.CurrOper. On a discard with nothing to claim it passes at once;
    /// with options there it starts the claim countdown.
    /// </summary>
    public void CheckOper(bool onDiscard, byte pai)
    {
        this.onDiscard = onDiscard;
        currPai = pai;
        Hide();
        List<PlayerOper> opers = GameRun.Self.mjHelper.CurrOper;
        if (opers.Count == 0)
        {
            if (onDiscard)
            {
                GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, pai, 0);
            }
            return;
        }
        // n counts only the non-ting options, so there must be no more of them than btnOpers has
        // entries.
        int n = 0;
        foreach (PlayerOper o in opers)
        {
            if (o.Oper == PaiOper.OPER_TING)
            {
                // When several ting options come, the last one is the one the ting button uses.
                tingOper = o;
                ShowTingBtn(true);
            }
            else
            {
                btnOpers[n++].Show(o);
            }
        }
        objOper.SetActive(true);
        if (onDiscard)
        {
            // The countdown runs only for a discard; on the player's own turn no timer starts
            // here.
            uiDaojishi.Self.ShowOper((byte)DaojishiType.GameOperDaojishi, GameRun.Self.currDeskData.chipenggangdaojishi);
        }
    }

    public void OperClick(PlayerOper o)
    {
        GameMsg.Self.SendMsg_4_21(o.Oper, o.Pai, 0);
        // 对别人的牌已作答，倒计时不再替玩家选择
        if (onDiscard)
        {
            uiDaojishi.Self.Hide();
        }
        Hide();
        // Clears the highlight that hovering over a button left on the tiles.
        PaiArr.ReColor();
    }

    public void sm_ting_click()
    {
        GameRun.Self.ActiveOperPai(tingOper);
    }

    public void sm_guo_click()
    {
        // 自己的回合过只是收起按钮，还要出牌
        if (onDiscard)
        {
            GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, currPai, 0);
            uiDaojishi.Self.Hide();
        }
        Hide();
    }

    public void showTingArr(List<byte> arr)
    {
        string txt = string.Empty;
        foreach (byte val in arr)
        {
            // Each tile is followed by GameRun.GetDeskNoShow of it in brackets; the trailing space
            // is cut off by Trim below.
            txt += val + "(" + GameRun.Self.GetDeskNoShow(val) + ") ";
        }
        txtTing.text = txt.Trim();
        objTing.SetActive(true);
    }

    public void HideShowTing()
    {
        objTing.SetActive(false);
    }

    public void ShowTingBtn(bool val)
    {
        btnTing.SetActive(val);
    }

    public void Hide()
    {
        objOper.SetActive(false);
        foreach (uiGameOperBtn btn in btnOpers)
        {
            btn.gameObject.SetActive(false);
        }
        ShowTingBtn(false);
        HideShowTing();
    }

    /// <summary>
    /// 倒计时结束：别人的牌就过，自己的回合就出一张牌
    /// </summary>
    public void DaojishiOver()
    {
        Hide();
        if (onDiscard)
        {
            GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, currPai, 0);
        }
        else
        {
            // When time runs out on the player's own turn, GameRun picks the discard.
            GameRun.Self.DaojishiOver();
        }
    }
}
