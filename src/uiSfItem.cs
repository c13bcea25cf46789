/*
 * Fills one row of the result panel. Init is called first and writes the seat's name from
 * SuanfenRet.userNames, then blanks every other label, so a part the caller does not show this
 * round stays empty.
 */
using UnityEngine;

/// <summary>
/// One seat's row in the result panel; each Show writes its label.
/// </summary>
public class uiSfItem : MonoBehaviour {

    [SerializeField]
    private UILabel txtName;
    [SerializeField]
    private UILabel txtPaixinfen;   // 牌型分
    [SerializeField]
    private UILabel[] txtItems;     // 每行的名称和倍数
    [SerializeField]
    private UILabel txtJiabei;
    [SerializeField]
    private UILabel txtChumen;
    [SerializeField]
    private UILabel txtBaohu;
    [SerializeField]
    private UILabel txtFengding;
    [SerializeField]
    private UILabel txtDefen;
    [SerializeField]
    private UILabel txtDafei;

    /// <summary>
    /// Writes the seat's name and blanks what an earlier round left.
    /// </summary>
    public void Init(SuanfenRet ret, int index)
    {
        txtName.text = ret.userNames[index];
        // The chained assignment gives all four labels the empty string.
        txtPaixinfen.text = txtJiabei.text = txtChumen.text = txtBaohu.text = string.Empty;
        txtFengding.text = txtDefen.text = txtDafei.text = string.Empty;
        foreach (UILabel lb in txtItems)
        {
            lb.text = string.Empty;
        }
    }

    public void ShowPaixinfen(string val)
    {
        txtPaixinfen.text = val;
    }

    // 胡家的行用黄色
    public void ShowItem(string name, string val, int index, bool win)
    {
        // index must be within txtItems; the colour is reset here too, because rows are reused
        // from round to round.
        txtItems[index].text = name + val;
        txtItems[index].color = win ? Color.yellow : Color.white;
    }

    public void ShowJiabei(int val)
    {
        txtJiabei.text = "加倍x" + val;
    }

    public void ShowChumen(string val)
    {
        txtChumen.text = val;
    }

    public void ShowBaohu()
    {
        txtBaohu.text = "包胡";
    }

    public void ShowFengding(byte lv)
    {
        txtFengding.text = "封顶" + lv;
    }

    public void ShowDefen(long val)
    {
        // 50 shows as "+50", -30 as "-30", and 0 as "0" with no sign.
        txtDefen.text = val > 0 ? "+" + val : val.ToString();
    }

    // 破产
    public void ShowDafei()
    {
        txtDafei.text = "破产";
    }
}
