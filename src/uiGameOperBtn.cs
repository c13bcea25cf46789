using UnityEngine;

/// <summary>
/// One option button of uiGameOper: NGUI sends it OnClick and OnHover.
/// </summary>
public class uiGameOperBtn : MonoBehaviour {

    [SerializeField]
    private UILabel txtName;
    private PlayerOper oper;

    // 按 PaiOper 的顺序
    private static readonly string[] operName = { "", "出牌", "吃", "吃", "吃", "碰", "杠", "补杠", "暗杠", "痞子杠", "赖子杠", "补花", "听", "胡", "诈胡", "加倍", "海底捞", "过" };

    public void Show(PlayerOper o)
    {
        oper = o;
        txtName.text = operName[(int)o.Oper] + " " + o.Pai;
        gameObject.SetActive(true);
    }

    void OnClick()
    {
        uiGameOper.Self.OperClick(oper);
    }

    // 移到按钮上时高亮相关的牌
    void OnHover(bool isOver)
    {
        if (isOver)
            GameRun.Self.ActiveOperPai(oper);
        else
            PaiArr.ReColor();
    }
}
