// Stand-in for NGUI's UIRoot: the list of roots and the scale that maps the virtual screen to world units.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>
    /// updateAnchors is ignored, and ConstrainedOnMobiles counts as Constrained on every platform,
    /// where NGUI treats it as Flexible off mobile devices.
    /// </summary>
    public void UpdateScale(bool updateAnchors = true)
    {
        int height = Screen.height;
        if (scalingStyle != Scaling.Flexible && Screen.width > 0 && height > 0)
        {
            float screenAspect = (float)Screen.width / height;
            float manualAspect = (float)manualWidth / manualHeight;
            bool byWidth = fitWidth && (!fitHeight || screenAspect < manualAspect);
            height = byWidth ? (int)System.Math.Round(manualWidth / screenAspect) : manualHeight;
        }
        if (height > 0)
        {
            float size = 2f / height;
            transform.localScale = new Vector3(size, size, size);
        }
    }
}
