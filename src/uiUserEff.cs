using UnityEngine;

/// <summary>
/// One seat's item effect: the item flies from this seat to the target seat, then the target's
/// score label shows and fades.
/// </summary>
public class uiUserEff : MonoBehaviour {

    public UILabel piaofen;         // 飘分
    public Transform transRec;      // 道具落点

    [SerializeField]
    private UISprite imgItem;       // 飞行的道具

    private float flyTime = 1f;

    public void Hide()
    {
        imgItem.gameObject.SetActive(false);
        piaofen.gameObject.SetActive(false);
    }

    public void Play(Transform target, int itemid, UILabel label)
    {
        GameObject objItem = imgItem.gameObject;
        imgItem.spriteName = "item_" + itemid;
        objItem.SetActive(true);
        TweenTransform tw = TweenTransform.Begin(objItem, flyTime, transRec, target);
        tw.onFinished.Clear();
        tw.onFinished.Add(new EventDelegate(delegate() { flyOver(label); }));
    }

    private void flyOver(UILabel label)
    {
        imgItem.gameObject.SetActive(false);
        // 没有分数就只飞道具
        if (label != null)
        {
            GameObject objLb = label.gameObject;
            objLb.SetActive(true);
            label.alpha = 1f;
            TweenAlpha ta = TweenAlpha.Begin(objLb, 2f, 0f);
            ta.onFinished.Clear();
            ta.onFinished.Add(new EventDelegate(delegate() { objLb.SetActive(false); }));
        }
    }
}
