
/// <summary>
/// 统计事件的类别
/// </summary>
public enum UserWant
{
    Game,
}
