
/// <summary>
/// 大厅提示文字
/// </summary>
public class ConstString
{
    public static ConstString Constring = new ConstString();

    public string strCreateDeskTip = "房间已创建，密码：{0}，等待好友加入";
    public string strcurrDiJin = "本局底金：{0}";
    public string strNoLeave = "牌局进行中，不能离开";
    public string strPayGold = "{0}，您的金币 {1} 不足本场最低 {2}，请补充金币";
    public string strPayVip = "{0}，开通会员享更多特权";
    public string strPayNone = "此处暂不支持购买";
}
