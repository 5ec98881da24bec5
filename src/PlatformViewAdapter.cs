/*
 * Adjusts the NGUI root, panel and widget on its own GameObject once, at Awake, for a 1920×1200
 * design size. On web builds it fits both dimensions, clips the panel to that rectangle, clears
 * the widget's anchors and recentres it. Other platforms fit width only and get no clipping.
 */
using UnityEngine;

public class PlatformViewAdapter : MonoBehaviour
{
    /// <summary>
    /// Design resolution. It is used both as the UIRoot's manual size and as the clip rectangle on
    /// web builds.
    /// </summary>
    private const int ScreenWidth = 1920;
    private const int ScreenHeight = 1200;

    private bool isWebPlayer;

    void Awake()
    {
        // Treats both the legacy web player and WebGL as web, so every branch below takes the same
        // path for either.
        this.isWebPlayer = Application.isWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer;
        
        UpdateUIRootSettings();
        UpdateUIPanelSettings();
        UpdateAnchorsSettings();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void UpdateUIRootSettings()
    {
        UIRoot uiroot = this.GetComponent<UIRoot>();
        if (uiroot != null)
        {
            uiroot.manualWidth = ScreenWidth;
            uiroot.manualHeight = ScreenHeight;
            // Width is always fitted. Height is also fitted only on web, so there the whole
            // 1920×1200 area stays visible whatever the window's aspect ratio.
            uiroot.fitWidth = true;
            uiroot.fitHeight = this.isWebPlayer;
            if (this.isWebPlayer)
            {
                uiroot.scalingStyle = UIRoot.Scaling.Constrained;
                // Recomputes the scale at once so the new constrained settings apply before other
                // components run in this frame.
                uiroot.UpdateScale();
            }            
        }
    }

    void UpdateUIPanelSettings()
    {
        UIPanel uipanel = this.GetComponent<UIPanel>();
        if (uipanel != null)
        {
            if (this.isWebPlayer)
            {
                uipanel.clipping = UIDrawCall.Clipping.SoftClip;
                // SoftClip with zero softness gives a hard edge. The region's x and y are an
                // offset from the panel's centre and z and w are the size, so content beyond the
                // centred 1920×1200 box is cut off.
                uipanel.clipSoftness = new Vector2(0f, 0f);
                uipanel.baseClipRegion = new Vector4(0f, 0f, PlatformViewAdapter.ScreenWidth, PlatformViewAdapter.ScreenHeight);
            }
            else
            {
                uipanel.clipping = UIDrawCall.Clipping.None;
            }
        }
    }

    void UpdateAnchorsSettings()
    {
        UIWidget uiwidget = this.GetComponent<UIWidget>();
        if (uiwidget != null && this.isWebPlayer)
        {
            // Fresh anchor points have no target, which unanchors all four edges so nothing
            // repositions the widget to the screen.
            uiwidget.leftAnchor = new UIRect.AnchorPoint();
            uiwidget.rightAnchor = new UIRect.AnchorPoint();
            uiwidget.topAnchor = new UIRect.AnchorPoint();
            uiwidget.bottomAnchor = new UIRect.AnchorPoint();

            // Super ugly solution...
            this.transform.localPosition = new Vector3(0, 0);
        }
    }
}
