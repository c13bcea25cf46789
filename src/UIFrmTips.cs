using UnityEngine;

/// <summary>
/// A tip line shown over the table until it is hidden.
/// </summary>
public class UIFrmTips : UIFrmBase
{
    [SerializeField]
    private UILabel lbTips;

    public void Show(string txt)
    {
        Show();
        lbTips.text = txt;
    }
}
