using UnityEngine;

/// <summary>
/// The table centre: dealer mark, whose turn it is, and the tiles left in the wall.
/// </summary>
public class CtrDeskSeat : MonoBehaviour {

    [SerializeField]
    private GameObject[] objZhuang;     // 庄, by local index
    [SerializeField]
    private GameObject[] objOper;       // 当前操作的玩家
    [SerializeField]
    private UILabel txtLeft;            // 剩余牌数

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        for (int i = 0; i < 4; i++)
        {
            objZhuang[i].SetActive(false);
            objOper[i].SetActive(false);
        }
        txtLeft.text = string.Empty;
    }

    public void ShowZhuang(byte index)
    {
        for (int i = 0; i < 4; i++)
        {
            objZhuang[i].SetActive(i == index);
        }
    }

    public void ShowLeft(int left)
    {
        txtLeft.text = left.ToString();
    }

    public void ShowOper(byte index)
    {
        for (int i = 0; i < 4; i++)
        {
            objOper[i].SetActive(i == index);
        }
    }
}
