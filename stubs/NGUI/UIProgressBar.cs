// Stand-in for NGUI's value controls: UIProgressBar, UISlider and UIInput (value + onChange).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;
    private Transform mThumb;

    public float value
    {
        get { return mValue; }
        set
        {
            var clamped = value < 0f ? 0f : value > 1f ? 1f : value;
            if (clamped != mValue)
            {
                mValue = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }

    // Set in the scene in NGUI; here the child named "Thumb" stands for it.
    public Transform thumb
    {
        get
        {
            if (mThumb == null)
            {
                mThumb = transform.FindChild("Thumb");
            }
            return mThumb;
        }
        set { mThumb = value; }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        // Only the stored text changes and onChange runs; no label shows it, unlike NGUI's
        // UIInput, which updates its label.
        set
        {
            value = value ?? "";
            if (value != mValue)
            {
                mValue = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
