using UnityEngine;

/// <summary>
/// 购买面板: shows the offer for the player and room. Nothing can be paid for here, so the
/// buy button only says so.
/// </summary>
public class UIFrmPayOne : UIFrmBase
{
    [SerializeField]
    private UILabel lbOffer;
    [SerializeField]
    private UILabel lbTips;

    /// <param name="coinType">CoinType.gold 为金币，其它为会员</param>
    public void Show(Player p, int coinType, RoomType room)
    {
        Show();
        if (coinType == (int)CoinType.gold)
        {
            lbOffer.text = string.Format(ConstString.Constring.strPayGold, p.Nick, p.m_Coin0, room.LimitCoin[coinType].limitMin);
        }
        else
        {
            lbOffer.text = string.Format(ConstString.Constring.strPayVip, p.Nick);
        }
        lbTips.text = string.Empty;
    }

    public void sm_buy_click()
    {
        lbTips.text = ConstString.Constring.strPayNone;
    }

    public void sm_close_click()
    {
        Hide();
    }
}
