
/// <summary>
/// 运营配置
/// </summary>
public class OperWWW
{
    /// <summary>
    /// Advert picture name per hall room index (Hall.RoomIndex); "false" means the room has none.
    /// </summary>
    public static string[] Room_AdName = new string[] { "ad_majiang.png" };
}
