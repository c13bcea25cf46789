using UnityEngine;
using System.Collections;

/// <summary>
/// The hostess with a message; hides itself after the given seconds.
/// </summary>
public class UIFrmGirlTips : UIFrmBase
{
    [SerializeField]
    private UISprite imgGirl;
    [SerializeField]
    private UILabel lbTips;

    /// <param name="type">表情，选 girl_{type} 图</param>
    /// <param name="txt">提示</param>
    /// <param name="time">显示秒数</param>
    public void Show(int type, string txt, int time)
    {
        Show();
        imgGirl.spriteName = "girl_" + type;
        lbTips.text = txt;
        StopAllCoroutines();
        StartCoroutine(hideLater(time));
    }

    private IEnumerator hideLater(int time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
}
