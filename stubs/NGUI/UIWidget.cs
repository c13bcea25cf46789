// Stand-in for NGUI's widgets: UIWidget with its colour and alpha, UILabel (text) and UISprite
// (sprite name). Nothing is drawn; the state is kept for the host to read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}
