using UnityEngine;
using System.Collections;

/// <summary>
/// The hall's UI manager: holds the frames and the success tip, and starts the game strings.
/// </summary>
public class UIManage : MonoBehaviour
{
    private static UIManage self = null;
    public static UIManage Self
    {
        get { return self; }
    }

    [SerializeField]
    private UIFrmBase[] frmArr;
    [SerializeField]
    private UILabel lbSuccesTips;
    private Coroutine tipsCo;

    void Awake()
    {
        if (self == null)
            self = this;
        GameString.Init();
    }

    public T GetFrm<T>() where T : UIFrmBase
    {
        foreach (UIFrmBase frm in frmArr)
        {
            if (frm is T)
                return (T)frm;
        }
        return null;
    }

    /// <summary>
    /// 显示提示 time 秒
    /// </summary>
    public void ShowAllSuccesTips(string desc, int time)
    {
        // 新提示重新计时
        if (tipsCo != null)
            StopCoroutine(tipsCo);
        lbSuccesTips.text = desc;
        lbSuccesTips.gameObject.SetActive(true);
        tipsCo = StartCoroutine(hideSuccesTips(time));
    }

    private IEnumerator hideSuccesTips(int time)
    {
        yield return new WaitForSeconds(time);
        lbSuccesTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// 离开桌子，隐藏牌桌
    /// </summary>
    public void LeaveGame()
    {
        MessageLogic.SendMsg_3_1(1, 0, 0);
        GameRun.Self.Hide();
    }
}
