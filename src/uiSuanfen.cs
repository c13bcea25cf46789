using UnityEngine;

/// <summary>
/// Shows the round result in uiFenFrm and keeps the last one for the record button.
/// </summary>
public class uiSuanfen : MonoBehaviour {

    private static uiSuanfen self = null;
    public static uiSuanfen Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private uiFenFrm fenFrm;
    private SuanfenRet lastRet;

    void Awake()
    {
        if (self == null)
            self = this;
    }

    public void ShowSuanfen(SuanfenRet sf, bool show)
    {
        lastRet = sf;
        if (show)
        {
            fenFrm.Show(sf);
        }
    }

    // 战绩：再显示上一局，不重播
    public void ShowSuanfen(bool show)
    {
        if (show && lastRet != null)
        {
            fenFrm.Show(null);
        }
    }
}
