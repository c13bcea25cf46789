
/// <summary>
/// 大厅配置
/// </summary>
public class HallConfig
{
    /// <summary>
    /// Android 端的 Java 类名（分享、截图）
    /// </summary>
    public static string packageName = "info.soldavo.anqing.mj.MainActivity";
}
