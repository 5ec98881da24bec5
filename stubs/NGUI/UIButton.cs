// Stand-in for NGUI's buttons: UIWidgetContainer, UIButtonColor (state colours) and UIButton (sprite, onClick).
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color disabledColor = Color.grey;

    private State mState;
    private Color? mDefaultColor;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public Color defaultColor
    {
        get
        {
            if (mDefaultColor == null)
            {
                var widget = Widget;
                mDefaultColor = widget != null ? widget.color : Color.white;
            }
            return mDefaultColor.Value;
        }
        set { mDefaultColor = value; }
    }

    protected UIWidget Widget
    {
        get
        {
            var widgets = GetComponents<UIWidget>();
            return widgets.Length > 0 ? widgets[0] : null;
        }
    }

    /// <summary>
    /// Hover and Pressed leave the widget's colour unchanged and instant is ignored, so Normal and
    /// Disabled take effect at once, where NGUI tweens to its colour for each state over time
    /// unless instant is set.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        var normal = defaultColor;
        mState = state;
        var widget = Widget;
        if (widget == null)
        {
            return;
        }
        if (state == State.Normal)
        {
            widget.color = normal;
        }
        else if (state == State.Disabled)
        {
            widget.color = disabledColor;
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string mNormalSprite;

    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            foreach (var box in GetComponents<BoxCollider>())
            {
                if (!box.enabled)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                var sprite = Widget as UISprite;
                mNormalSprite = sprite != null ? sprite.spriteName : "";
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            var sprite = Widget as UISprite;
            if (state == State.Normal && sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }
}
