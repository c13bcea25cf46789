using UnityEngine;

/// <summary>
/// The panel shown when a round's buy-in starts, with its doubling part.
/// </summary>
public class uiGameBegin : MonoBehaviour {

    private static uiGameBegin self = null;
    public static uiGameBegin Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private GameObject objJiabei;   // 加倍

    void Awake()
    {
        if (self == null)
            self = this;
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        objJiabei.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideJiabei()
    {
        objJiabei.SetActive(false);
    }
}
