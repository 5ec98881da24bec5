// Stand-in for NGUI's UIPanel (depth, alpha, clipping), UIDrawCall.Clipping, UIScrollView and UIDragScrollView.
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public int depth { get; set; }
    public int sortingOrder { get; set; }
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector2 clipOffset { get; set; }
    public Vector2 clipSoftness { get; set; }
    public Vector4 baseClipRegion { get; set; }

    /// <summary>
    /// Clipping and the clip region are only stored: nothing is clipped when drawn, unlike NGUI.
    /// </summary>
    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        SoftClip = 3,
    }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
}
