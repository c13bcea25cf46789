/*
 * Runs the in-game function bar: a toggle button that slides a panel between a hidden and a shown
 * position, the leave button, a clock label, the 3D toggle, the base-stake (dijin) labels, and
 * screenshot or share capture. Start registers the first instance as the static Self and calls
 * Init, which picks the pay sprite by VIP level, hides both stake labels and collapses the panel.
 * ShowDijin places the animated stake label, and ShowDijinAni then tweens it to transEnd and swaps
 * it for the fixed label, so ShowDijin must run first. Screenshot hides the panel, captures the
 * screen, polls for the file and passes its full path to a static method on the Java class named
 * by HallConfig.packageName.
 */
using UnityEngine;
using System.Collections;
using System;

public class uiBtnFunction : MonoBehaviour {

    [SerializeField]
    private GameObject icoBtnFun;
    [SerializeField]
    private GameObject transOther;
    [SerializeField]
    private UILabel[] shareText;
    [SerializeField]
    private GameObject ShareIcon;
    /// <summary>
    /// True while the panel is collapsed; Hide and Show check it so that a repeated call does not
    /// restart the tweens.
    /// </summary>
    private bool isHideState;
    [SerializeField]
    private Vector3 hidePos = Vector3.zero;

    /// <summary>
    /// Holds the first instance to run Start; later instances leave it unchanged.
    /// </summary>
    private static uiBtnFunction self = null;
    public static uiBtnFunction Self
    {
        get
        {
            return self;
        }
    }
	// Use this for initialization
	void Start () {
        if (self == null)
            self = this;

        Init();
        // ShareIcon stays hidden except during a capture in Screenshot.
        ShareIcon.SetActive(false);
	}

    public void Init()
    {
        // Desk.Players[0] is treated as the local player throughout; any VIP level above zero
        // selects one pay sprite, and zero or below selects the other.
        if (Desk.Players[0].VipLevel > 0)
        {
            imgPay.spriteName = "pay_1";
        }
        else
        {
            imgPay.spriteName = "pay_2";
        }

        txtAni.gameObject.SetActive(false);
        txtCurrShow.gameObject.SetActive(false);
        // isHideState starts false, so the first Init collapses the panel; later calls do nothing
        // while it is already hidden.
        Hide();
    }

    /// <summary>
    /// Restores the fixed stake label at full scale at once, without the fly-in animation that
    /// ShowDijinAni plays.
    /// </summary>
    public void ReShow()
    {
        Init();
        int dijin = GameRun.Self.currDeskData.DeskDijin;
        txtCurrShow.text = dijin.ToString();
        txtCurrShow.gameObject.SetActive(true);
        txtCurrShow.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    [SerializeField]
    private UILabel txtAni;
    [SerializeField]
    private UILabel txtCurrShow;
    [SerializeField]
    private Transform transEnd;

    public void ShowDijin()
    {
        int dijin = GameRun.Self.currDeskData.DeskDijin;
        txtAni.gameObject.SetActive(true);
        txtAni.text = string.Format(ConstString.Constring.strcurrDiJin, dijin);
        // Position and scale are reset because playani moves this label to transEnd, so each
        // animation starts from (0, -175, 0).
        txtAni.transform.localPosition = new Vector3(0, -175, 0);
        txtAni.transform.localScale = new Vector3(1f, 1f, 1f);
        txtCurrShow.text = dijin.ToString();
        // The fixed label gets its value now but stays hidden until playani reveals it.
        txtCurrShow.gameObject.SetActive(false);
    }

    public void ShowDijinAni()
    {
        StartCoroutine(playani());
    }

    private IEnumerator playani()
    {
        // The move takes 0.4 s and the wait is 0.5 s, so the label reaches transEnd before it is
        // hidden.
        TweenTransform.Begin(txtAni.gameObject, 0.4f, transEnd);
        yield return new WaitForSeconds(0.5f);
        txtAni.gameObject.SetActive(false);
        txtCurrShow.gameObject.SetActive(true);
        // Starting at 0.01 and tweening to 1 over 0.3 s makes the fixed label pop in.
        txtCurrShow.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(txtCurrShow.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
    }

    /// <summary>
    /// 功能按钮回退功能
    /// </summary>
    private float ani_time = 0.2f;

    public void Hide()
    {
        if (!isHideState)
        {
            // The hidden position comes from the inspector and the icon turns to 270 degrees; Show
            // uses a fixed position and 90 degrees.
            TweenPosition.Begin(transOther, ani_time, hidePos);
            TweenRotation.Begin(icoBtnFun, ani_time, Quaternion.Euler(0, 0, 270));
            isHideState = true;
        }
    }

    public void Show()
    {
        if (isHideState)
        {
            TweenPosition.Begin(transOther, ani_time, new Vector3(-36f, -22.5f, 0f));
            TweenRotation.Begin(icoBtnFun, ani_time, Quaternion.Euler(0, 0, 90));
            isHideState = false;
        }
    }

    public void sm_btnFun_click()
    {
        if (isHideState)
            Show();
        else
            Hide();
    }

    public void sm_btnBack_click()
    {
        // The event is logged before any check, so it is recorded even when leaving is refused.
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_LeaveGame");

        // While a hand is in progress, a tip is shown and the panel collapses instead of leaving.
        if (MessageLogic.IsInGameing)
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strNoLeave, 1);
            Hide();
            return;
        }

        Hide();
        // State 0 and every state other than 20 simply leave; only state 20 sends
        // SendMsg_4_1(false) before leaving.
        if (Desk.Players[0].State == 0)
        {
            UIManage.Self.LeaveGame();
        }
        else if (Desk.Players[0].State != 20)
        {
            UIManage.Self.LeaveGame();
        }
        else
        {
            GameMsg.Self.SendMsg_4_1(false);
            UIManage.Self.LeaveGame();
        }
    }

    [SerializeField]
    private UILabel timelb;
    /// <summary>
    /// Starting at 5 lets the clock label fill in on the first frame with a positive deltaTime.
    /// </summary>
    private float timetick = 5f;
	void Update ()
    {
        timetick += Time.deltaTime;
        if (timetick > 5f)
        {
            timelb.text = DateTime.Now.ToString("HH:mm");
        }
    }

    /// <summary>
    /// 是否充会员
    /// </summary>
    public void sm_kchong_click()
    {
        // Opens the pay frame for the local player with mode 3 and the first entry of
        // Room.RoomList.
        UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3, Room.RoomList[0]);
    }

    [SerializeField]
    private GameObject lb3dAni;
    /// <summary>
    /// G_Open3DAni receives the value before it flips: the first click passes false, the flag
    /// becomes true and the label turns white; the next click passes true and tints the label (255,
    /// 253, 98).
    /// </summary>
    bool flg3dAni = false;
    public void sm_3d_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_3D");

        GameRun.Self.G_Open3DAni(flg3dAni);
        flg3dAni = !flg3dAni;
        if (flg3dAni)
        {
            TweenColor.Begin(lb3dAni, 0.1f, new Color32(255, 255, 255, 255));
        }
        else
        {
            TweenColor.Begin(lb3dAni, 0.1f, new Color32(255, 253, 98, 255));
        }
    }

    public void sm_pic_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_Screenshot");

        // Both capture buttons go through Screenshot; the flag only selects which Java method
        // receives the file.
        StartCoroutine(Screenshot(false));
    }

    public void sm_share_click()
    {
        StartCoroutine(Screenshot(true));
    }

    private IEnumerator pcScreenshot(bool isshare)
    {
        Application.CaptureScreenshot(DateTime.Now.ToString("tmp"));
        yield return new WaitForEndOfFrame();
        Debug.LogError(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
    }

    public void sm_zhanji_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_ZhanJi");

        uiSuanfen.Self.ShowSuanfen(true);
    }

    public void sm_duanyu()
    {
        
    }
    /// <summary>
    /// Calls the static Java method getShareString and splits its result on '|'. It returns null
    /// when the raw class pointer is zero or the call throws.
    /// </summary>
    private string[] getShareString()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {
            IntPtr classPtr = jc.GetRawClass();
            if (classPtr.ToInt32() == 0)
                return null;

            try
            {
                var ret = jc.CallStatic<string>("getShareString");

                return ret.Split('|');
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
    /// <summary>
    /// isOnclick blocks overlapping captures; it is set before the capture and cleared on both the
    /// timeout path and the success path.
    /// </summary>
    bool isOnclick = false;
    string shotName = string.Empty;
    private IEnumerator Screenshot(bool isshare)
    {
        if (isOnclick)
            yield break;

        ShareIcon.SetActive(true);
        // The share text is looked up once per instance and only on Android, and the labels change
        // only when at least two parts come back.
        if (!haveInitStr)
        {
            haveInitStr = true;
            if (Application.platform == RuntimePlatform.Android)
            {
                string[] ret = getShareString();

                if (ret != null && ret.Length > 1)
                {
                    shareText[0].text = ret[0];
                    shareText[1].text = ret[1];
                }
            }
        }
        // The panel's visibility is saved and restored afterwards, and the panel is hidden so that
        // it does not appear in the picture.
        bool tmpvis = transOther.activeSelf;
        transOther.SetActive(false);
        isOnclick = true;
        // The file name is fixed per game, so each capture replaces the previous file.
        shotName = GameConfig.GameName + ".png";
        // An earlier picture is removed first, so the wait below ends only when this one is written.
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + shotName))
            System.IO.File.Delete(Application.persistentDataPath + "/" + shotName);
        Application.CaptureScreenshot(shotName);
        yield return new WaitForEndOfFrame();

        // ShareIcon was turned on before the capture, so it appears only in the captured frame.
        ShareIcon.SetActive(false);

        // btime is truncated to whole seconds, so the wait lasts between 1 and 2 s. For example, a
        // start at 10.7 gives btime 10, and the loop gives up once Time.time passes 12, about 1.3
        // s later.
        int btime = (int)Time.time;
        while (!System.IO.File.Exists(Application.persistentDataPath + "/" + shotName))
        {
            if (Time.time - btime > 2f)
            {
                isOnclick = false;
                transOther.SetActive(tmpvis);
                yield break;
            }
            // The file is polled every 0.1 s.
            yield return new WaitForSeconds(0.1f);
        }
        isOnclick = false;
        transOther.SetActive(tmpvis);
        // The Java class is looked up on every platform; a zero raw pointer ends the coroutine
        // quietly, and exceptions from the call are caught and ignored.
        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {
            IntPtr classPtr = jc.GetRawClass();
            if (classPtr.ToInt32() == 0)
                yield break;

            try
            {
                // Sharing calls CaptureScreenshot and a plain screenshot calls printScreen; both
                // receive the full path under persistentDataPath.
                if (isshare)
                {
                    jc.CallStatic("CaptureScreenshot", Application.persistentDataPath + "/" + shotName);
                }
                else
                {
                    jc.CallStatic("printScreen", Application.persistentDataPath + "/" + shotName);
                }
            }
            catch (Exception)
            { }
        }
    }

    private bool haveInitStr = false;
    [SerializeField]
    private UISprite imgPay;
}
