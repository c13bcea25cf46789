using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the round's laizi (wild) tiles and the tiles that kong as laizi.
/// </summary>
public class uiLaizi : MonoBehaviour {

    private static uiLaizi self = null;
    public static uiLaizi Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private UILabel txtLaizi;
    [SerializeField]
    private UILabel txtGang;

    void Awake()
    {
        if (self == null)
            self = this;
        Init();
    }

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show(List<byte> laizi, List<byte> gang)
    {
        txtLaizi.text = string.Join(" ", laizi);
        txtGang.text = string.Join(" ", gang);
        gameObject.SetActive(true);
    }
}
