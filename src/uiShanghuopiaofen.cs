/*
 * Shows the local player's shanghuo and piaofen choice panels, sends the choice and animates every
 * seat's choice. Each button hides its panel, sends SendMsg_4_9, plays a sound and stops the
 * uiDaojishi countdown; on timeout uiDaojishi sends the default itself. GetShanghuoData and
 * GetPiaofenData must fill the stored arrays before the matching play coroutine runs, because the
 * animations read them. The animations end by sending kind 1 and kind 3, and ReConncet restores
 * only the per-seat flags.
 */
using UnityEngine;
using System.Collections;

public class UIShanghuopiaofen : MonoBehaviour {

    private static UIShanghuopiaofen self = null;

    public static UIShanghuopiaofen Self
    {
        get 
        {
            return self;
        }
    }
	
	// Use this for initialization
	void Start () {
        // Hides both panels and every per-seat label and flag; each of the four arrays must hold
        // four entries.
        if (self == null)
            self = this;

        objShanghuo.SetActive(false);
        objPiaofen.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            lbshanghuo[i].gameObject.SetActive(false);
            lbpiaofen[i].gameObject.SetActive(false);
            shanghuoflag[i].gameObject.SetActive(false);
            piaofenflag[i].gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// 上货操作
    /// </summary>
    [SerializeField]
    public GameObject objShanghuo;
    public GameObject btnBuMai;
    public GameObject btnMai;
    /// <summary>
    /// Per-seat value: 1 shows the buy text on both the label and the flag, 0 shows the other text
    /// with an empty flag, and any other value leaves the text as it was.
    /// </summary>
    private byte[] shanghuo = new byte[4];
    public UILabel[] lbshanghuo = new UILabel[4];
    public UILabel[] shanghuoflag = new UILabel[4];

    /// <summary>
    /// 飘分操作
    /// </summary>
    [SerializeField]
    public GameObject objPiaofen;
    public GameObject btnBupiaofen;
    public GameObject btnPiao1fen;
    public GameObject btnPiao2fen;
    private byte[] piaofen = new byte[4];
    public UILabel[] lbpiaofen = new UILabel[4];
    public UILabel[] piaofenflag = new UILabel[4];

    public void Mai_OnClick()
    {
        objShanghuo.SetActive(false);
        // The first argument is 0 for shanghuo, with the choice in the second argument: Mai sends
        // 1 and BuMai sends 0.
        GameMsg.Self.SendMsg_4_9(0, 1, 0);
        SoundHelper.Self.PlayChoose("64", 0);
        uiDaojishi.Self.Hide();
    }

    public void BuMai_OnClick()
    {
        objShanghuo.SetActive(false);
        GameMsg.Self.SendMsg_4_9(0, 0, 0);
        SoundHelper.Self.PlayChoose("63", 0);
        uiDaojishi.Self.Hide();
    }

    public void Piao2fen_OnClick()
    {
        objPiaofen.SetActive(false);
        // The first argument is 2 for piaofen, with the points in the third argument: 2 here, 1
        // and 0 in the handlers below.
        GameMsg.Self.SendMsg_4_9(2, 0, 2);
        SoundHelper.Self.PlayChoose("62", 0);
        uiDaojishi.Self.Hide();
    }

    public void Piao1fen_OnClick()
    {
        piaofen[0] = 2;
        objPiaofen.SetActive(false);
        GameMsg.Self.SendMsg_4_9(2, 0, 1);
        SoundHelper.Self.PlayChoose("61", 0);
        uiDaojishi.Self.Hide();
    }

    public void Bupiaofen_OnClick()
    {
        piaofen[0] = 2;
        objPiaofen.SetActive(false);
        GameMsg.Self.SendMsg_4_9(2, 0, 0);
        SoundHelper.Self.PlayChoose("60", 0);
        uiDaojishi.Self.Hide();
    }
    /// <summary>
    /// 获取上货数据
    /// </summary>
    /// <param name="sh"></param>
    public void GetShanghuoData(byte[] sh)
    {
        for (int i = 0; i < 4; i++)
        {
            // Copies the first four bytes, so sh must hold at least four.
            shanghuo[i] = sh[i];
        }
    }

    /// <summary>
    /// 获取飘分数据
    /// </summary>
    /// <param name="pf"></param>
    public void GetPiaofenData(byte[] pf)
    {
        for (int i = 0; i < 4; i++)
        {
            piaofen[i] = pf[i];
        }
    }
    
    /// <summary>
    /// 上货播放动画
    /// </summary>
    public IEnumerator playShanghuoAni()
    {
        for (int i = 0; i < 4; i++)
        {
            lbshanghuo[i].gameObject.SetActive(true);
        }

        float passTime = 0f;
        float beginTime = Time.time;
        float exptime = 0.7f;
        Vector3 begpos = new Vector3(0f, 0f, 0f);
        Vector3 endpos = new Vector3(0f, 30f, 0f);
        // Over 0.7 s the labels rise from y 0 to y 30; on the last frame tmpval can pass 1, but
        // Vector3.Lerp clamps it, so they stop at 30.
        while (passTime < exptime)
        {
            passTime = Time.time - beginTime;
            float tmpval = passTime / exptime;
            for (int i = 0; i < lbshanghuo.Length; i++)
            {
                lbshanghuo[i].transform.localPosition = Vector3.Lerp(begpos, endpos, tmpval);
                shanghuoflag[i].gameObject.SetActive(true);
                if (shanghuo[i] == 1)
                {
                    lbshanghuo[i].text = "买";
                    shanghuoflag[i].text = "买";
                }
                else if (shanghuo[i] == 0)
                {
                    lbshanghuo[i].text = "不买";
                    shanghuoflag[i].text = string.Empty;
                }
            }
            // Yielding a plain value resumes the coroutine on the next frame.
            yield return 3;
        }
        // The labels hold for 1 s and then hide, while the flags stay visible.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < lbshanghuo.Length; i++)
        {
            lbshanghuo[i].gameObject.SetActive(false);
        }
        GameMsg.Self.SendMsg_4_9(1, 0, 0);
    }

    /// <summary>
    /// 飘分播放动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator playPiaofenAni()
    {
        for (int i = 0; i < 4; i++)
        {
            lbpiaofen[i].gameObject.SetActive(true);
        }

        float passTime = 0f;
        float beginTime = Time.time;
        float exptime = 0.7f;
        Vector3 begpos = new Vector3(0f, 0f, 0f);
        Vector3 endpos = new Vector3(0f, 30f, 0f);
        while (passTime < exptime)
        {
            passTime = Time.time - beginTime;
            float tmpval = passTime / exptime;
            for (int i = 0; i < lbshanghuo.Length; i++)
            {
                lbpiaofen[i].transform.localPosition = Vector3.Lerp(begpos, endpos, tmpval);
                piaofenflag[i].gameObject.SetActive(true);
                if (piaofen[i] > 0)
                {
                    // A value of 2 builds the label from 2 and sets the flag to "+2".
                    lbpiaofen[i].text = "飘" + piaofen[i].ToString() + "分";
                    piaofenflag[i].text = "+" + piaofen[i].ToString();
                }
                else if (piaofen[i] == 0)
                {
                    lbpiaofen[i].text = "不飘";
                    piaofenflag[i].text = string.Empty;
                }
            }
            yield return 3;
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < lbshanghuo.Length; i++)
        {
            lbpiaofen[i].gameObject.SetActive(false);
        }
        GameMsg.Self.SendMsg_4_9(3, 0, 0);
    }

    /// <summary>
    /// 断线重连
    /// </summary>
    /// <param name="shanghuo"></param>
    /// <param name="piaofen"></param>
    public void ReConncet(byte[] shanghuo, byte[] piaofen)
    {
        // The parameters hide the fields of the same names, so the stored arrays are not changed;
        // only flags for a buy (1) or for positive points are shown.
        for (int i = 0; i < 4; i++)
        {
            if (shanghuo[i] == 1)
            {
                shanghuoflag[i].text = "买";
                shanghuoflag[i].gameObject.SetActive(true);
            }
            if (piaofen[i] > 0)
            {
                piaofenflag[i].text = "+" + piaofen[i].ToString();
                piaofenflag[i].gameObject.SetActive(true);
            }
        }
    }
}
