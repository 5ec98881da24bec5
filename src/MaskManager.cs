/*
 * Shows and hides a full-screen mask object and sets its opacity from a byte on the 0 to 255
 * scale. The static bytes are preset opacities that callers pass to ShowMask.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so whichever instance wakes last becomes the one
    /// callers reach.
    /// </summary>
    public static MaskManager Instance;

    public GameObject AllMask;

    /// <summary>
    /// Preset opacity for ShowMask. For example, 213 becomes an alpha of 213 / 255f, about 0.835.
    /// </summary>
    public static readonly byte LevelGreetingTransparency = 213;

    /// <summary>
    /// 140 maps to an alpha of about 0.549. CommonTransparency below uses the same value.
    /// </summary>
    public static readonly byte KingRandomRunTransparency = 140;

    public static readonly byte CommonTransparency = 140;

    private void Awake()
    {
        MaskManager.Instance = this;
    }

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    public void ShowMask(byte transparency)
    {
        // The object is activated before its alpha is set. The sprite's colour persists while the
        // object is hidden, so each ShowMask call overwrites the alpha left by the last one.
        this.AllMask.SetActive(true);
        SetMaskTransparency(transparency);
    }

    public void HideMask()
    {
        this.AllMask.SetActive(false);
    }

    /// <summary>
    /// transparency range: 0-255， transparency = 0 全透明，255 全遮罩
    /// </summary>
    /// <param name="transparency"></param>
    private void SetMaskTransparency(byte transparency)
    {
        // Keeps the sprite's RGB and replaces only its alpha. Dividing by 255f maps the byte onto
        // the 0 to 1 alpha range.
        Color colorTmp = this.AllMask.GetComponent<UISprite>().color;
        this.AllMask.GetComponent<UISprite>().color = new Color(colorTmp.r, colorTmp.g, colorTmp.b, transparency / 255f);
    }
}
