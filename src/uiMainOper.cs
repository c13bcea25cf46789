using UnityEngine;

/// <summary>
/// The ready panel between rounds and the hosted-mode panel.
/// </summary>
public class uiMainOper : MonoBehaviour {

    private static uiMainOper self = null;
    public static uiMainOper Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private GameObject objReady;    // 准备
    [SerializeField]
    private GameObject objAuto;     // 托管

    void Awake()
    {
        if (self == null)
            self = this;
        objReady.SetActive(false);
        objAuto.SetActive(false);
    }

    /// <summary>
    /// 1: ready panel; 2: ready panel once the round is over; 3: hosted mode.
    /// </summary>
    public void ShowGameOper(int type)
    {
        if (type == 3)
        {
            objAuto.SetActive(true);
        }
        else
        {
            objReady.SetActive(true);
        }
    }

    public void Hide()
    {
        objReady.SetActive(false);
    }

    public void GameBegin()
    {
        Hide();
    }

    // 准备即开始新的一局
    public void sm_ready_click()
    {
        GameRun.Self.G_Init(true);
        GameMsg.Self.SendMsg_4_1(true);
        Hide();
    }

    // 取消托管
    public void sm_auto_click()
    {
        uiDaojishi.Self.IsAutoState = false;
        objAuto.SetActive(false);
    }
}
