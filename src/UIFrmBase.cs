using UnityEngine;

/// <summary>
/// Base of the hall's frames (panels); a frame is shown by activating its object.
/// </summary>
public class UIFrmBase : MonoBehaviour
{
    /// <summary>
    /// 屏幕尺寸
    /// </summary>
    public static int normalScreenWidth
    {
        get { return Screen.width; }
    }
    public static int normalScreenHeight
    {
        get { return Screen.height; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
