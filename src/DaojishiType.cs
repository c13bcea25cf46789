/// <summary>
/// Countdown kinds passed to uiDaojishi.ShowOper.
/// </summary>
public enum DaojishiType : byte
{
    GameOperDaojishi = 1,   // 游戏操作倒计时
}
