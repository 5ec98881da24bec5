// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel) and NGUIText.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    /// <summary>
    /// These are plain fields: setting the size or colour neither clamps to a minimum size nor
    /// marks the widget changed, unlike NGUI, whose setters do both.
    /// </summary>
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    private string mSpriteName = "";

    public UIAtlas atlas { get; set; }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Shader shader { get; set; }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    private string mText = "";

    public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 1f);
    public Effect effectStyle { get; set; }
    public Vector2 effectDistance { get; set; } = new Vector2(1f, 1f);
    public NGUIText.Alignment alignment { get; set; }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
    }
}
