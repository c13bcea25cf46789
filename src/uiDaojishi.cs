/*
 * Shows a countdown bar for a timed player action and runs that action's default when the time
 * runs out. ShowOper stores the operation type and the duration, and auto state forces the
 * duration to 1 s. FixedUpdate widens the cover sprite from 8 to 190 px and, in the last five
 * seconds outside auto state, pops a number and plays a tick sound. On expiry it dispatches on
 * currOperType, hides itself, and after two timeouts of a type below 3 it switches the player into
 * auto state.
 */
using UnityEngine;

public class uiDaojishi : MonoBehaviour {

    [SerializeField]
    private UISprite cover;
    [SerializeField]
    private UILabel txtNum;
    [SerializeField]
    private Transform root;

    private GameObject objTxt;
    private GameObject objself;
    private float expAniTime = 1f;

    /// <summary>
    /// 是否是托管状态
    /// </summary>
    private bool isAutoState = false;
    /// <summary>
    /// Setting the auto flag resets outTimeCount, so the two-timeout count starts over.
    /// </summary>
    public bool IsAutoState
    {
        set
        {
            outTimeCount = 0;
            isAutoState = value;
        }
    }

    private int outTimeCount = 0;

    [HideInInspector]
    public byte currOperType = 0;

    private static uiDaojishi self = null;
    public static uiDaojishi Self
    {
        get
        {
            return self;
        }
    }

    private void Awake()
    {
        if (self == null)
            self = this;

        objself = gameObject;
        objTxt = txtNum.gameObject;
        Hide();
    }

    public void ShowOper(byte oper, float tm)
    {
        ShowOper(oper, tm, false);
    }

    public void ShowOper(byte oper, float tm,bool up)
    {
        if (up)
        {
            // Passing up raises the bar by 20 units (y 120 instead of 100).
            root.localPosition = new Vector3(-125f,120f, 0f);
        }
        else
        {
            root.localPosition = new Vector3(-125f, 100f, 0f);
        }

        objself.SetActive(true);
        flgAni = true;
        objTxt.SetActive(false);
        // In auto state the bar lasts 1 s whatever tm is, so the default action fires almost at
        // once.
        if (!isAutoState)
            expAniTime = tm;
        else
            expAniTime = 1f;
        passTime = 0f;
        // With lastLeftTime at 0, a duration under 1 s shows no number, because tmpval stays 0.
        lastLeftTime = 0;
        currOperType = oper;
    }

    public void ShowOperAddTime(float tm)
    {
        // Extra time is only added while a countdown is running.
        if (flgAni)
        {
            // Because this adds to expAniTime, the bar's fill fraction drops and the remaining
            // number rises to match.
            expAniTime += tm;
        }
    }

    public void Hide()
    {
        objself.SetActive(false);
        flgAni = false;
    }

    private bool flgAni;

    private float passTime;
    private int lastLeftTime;

	void FixedUpdate () {
	    if (flgAni)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed time step.
            passTime += Time.deltaTime;
            if (passTime < expAniTime)
            {
                // tmpval is the whole seconds left, shown plus one: with 3.4 s left it is 3 and
                // the label reads "4". lastLeftTime makes each number appear once.
                int tmpval = (int)(expAniTime - passTime);
                // The width grows linearly with elapsed time; halfway through it is (8 + 190) / 2
                // = 99 px.
                cover.width = (int)Mathf.Lerp(8f, 190f, passTime / expAniTime);
                if (tmpval<5 && !isAutoState &&lastLeftTime != tmpval)
                {
                    txtNum.text = (tmpval + 1).ToString();
                    txtNum.alpha = 1f;
                    objTxt.SetActive(true);
                    TweenScale.Begin(objTxt, 0.5f, new Vector3(2f, 2f, 2f));
                    TweenAlpha.Begin(objTxt, 0.5f, 0);
                    SoundHelper.Self.PlaySound("second");
                    lastLeftTime = tmpval;
                }
            }
            else
            {
                switch (currOperType)
                {
                    case (byte)DaojishiType.GameOperDaojishi:
                        uiGameOper.Self.DaojishiOver();
                        PaiArr.ReColor();
                        break;
                    case 2:
                        GameRun.Self.DaojishiOver();
                        PaiArr.ReColor();
                        break;
                    case 3: //换牌
                        // The message is sent only when the local state is nonzero and either the
                        // desk type is 0, or the desk type is 1 and the local player is not the
                        // owner; ShowGameOper(1) runs in every case.
                        if (Desk.Players[0].State != 0)
                        {
                            if (Desk.DeskType == 0)
                            {
                                MessageLogic.SendMsg_3_1(2, 0, 0);
                            }
                            else if (Desk.DeskType == 1)
                            {
                                if (Desk.Owner != Desk.Players[0].Uid)
                                {
                                    MessageLogic.SendMsg_3_1(2, 0, 0);
                                }
                            }
                        }
                        uiMainOper.Self.ShowGameOper(1);
                        break;
                    case 4://上货
                        // Sends the same default message that BuMai_OnClick sends, (0, 0, 0).
                        UIShanghuopiaofen.Self.objShanghuo.SetActive(false);
                        GameMsg.Self.SendMsg_4_9(0, 0, 0);
                        break;
                    case 5://飘分
                        // Sends the same default message that Bupiaofen_OnClick sends, (2, 0, 0).
                        UIShanghuopiaofen.Self.objPiaofen.SetActive(false);
                        GameMsg.Self.SendMsg_4_9(2, 0, 0);
                        break;
                    case 6://加倍
                        uiGameBegin.Self.HideJiabei();
                        break;

                }

                // Only types below 3 count; the second such timeout calls ShowGameOper(3) and
                // turns on auto state.
                if (!isAutoState && currOperType < 3)
                {
                    outTimeCount++;
                    if (outTimeCount > 1)
                    {
                        uiMainOper.Self.ShowGameOper(3);
                        isAutoState = true;
                    }
                }

                Hide();
            }
        }
	}
}
