/*
 * Shows the four seats from Desk.Players, indexed by local seat. Awake hides every seat and
 * doubling label. Init and Reconnect rewrite all four seats, and Init also hides the doubling
 * labels again. ShowUserBei writes the doubling and pops up each seat whose factor is above 1,
 * while ReShowUserBei writes the same values without the animation.
 */
using UnityEngine;

/// <summary>
/// Each seat's nick, coins and doubling, by local index (0 = me).
/// </summary>
public class uiUserinfo : MonoBehaviour {

    private static uiUserinfo self = null;
    public static uiUserinfo Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private GameObject[] objUser;
    [SerializeField]
    private UILabel[] txtNick;
    [SerializeField]
    private UILabel[] txtCoin;
    [SerializeField]
    private UILabel[] txtBei;       // 加倍

    void Awake()
    {
        if (self == null)
            self = this;
        // The loops assume each serialized array and Desk.Players hold at least four entries.
        for (int i = 0; i < 4; i++)
        {
            objUser[i].SetActive(false);
            txtBei[i].gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        Reconnect();
        for (int i = 0; i < 4; i++)
        {
            txtBei[i].gameObject.SetActive(false);
        }
    }

    public void Reconnect()
    {
        for (int i = 0; i < 4; i++)
        {
            SetUserInfo(i);
        }
    }

    /// <summary>
    /// Writes the seat from Desk.Players; an empty seat (Uid 0) is hidden.
    /// </summary>
    public void SetUserInfo(int index)
    {
        ShowUserInfo(index);
        // ShowUserInfo has just activated the seat; this line hides it again when Uid is 0, so a
        // direct ShowUserInfo call always shows the seat.
        objUser[index].SetActive(Desk.Players[index].Uid != 0);
    }

    public void ShowUserInfo(int index)
    {
        Player p = Desk.Players[index];
        txtNick[index].text = p.Nick;
        txtCoin[index].text = p.m_Coin0.ToString();
        objUser[index].SetActive(true);
    }

    // ani: unused, the seat is hidden at once
    public void HideUser(int index, bool ani)
    {
        objUser[index].SetActive(false);
    }

    public void ShowUserBei(int[] bei)
    {
        ReShowUserBei(bei);
        for (int i = 0; i < 4; i++)
        {
            // Only a factor above 1 pops: the label starts at scale 2 and shrinks to 1 over 0.3
            // seconds.
            if (bei[i] > 1)
            {
                txtBei[i].transform.localScale = new Vector3(2f, 2f, 2f);
                TweenScale.Begin(txtBei[i].gameObject, 0.3f, Vector3.one);
            }
        }
    }

    // 重连时直接显示，不播动画
    public void ReShowUserBei(int[] bei)
    {
        for (int i = 0; i < 4; i++)
        {
            txtBei[i].text = "x" + bei[i];
            // A factor of 1 or less writes its text but hides the label, so "x1" never shows.
            txtBei[i].gameObject.SetActive(bei[i] > 1);
        }
    }
}
