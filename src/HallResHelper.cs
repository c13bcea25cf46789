using UnityEngine;

/// <summary>
/// Loads the hall's resources.
/// </summary>
public class HallResHelper
{
    /// <summary>
    /// 读取文本资源，path 为 Resources 下不带扩展名的路径
    /// </summary>
    public static TextAsset LoadTexgAsset(string path)
    {
        return Resources.Load<TextAsset>(path);
    }
}
