// Stand-in for NGUI's UICamera, the host's part: taps on objects and a text view of what the screen shows.
using System.Collections.Generic;
using UnityEngine;

public static class UICamera
{
    public static bool Tap(string nameOrPath)
    {
        return Tap(Player.Find(nameOrPath));
    }

    // A tap reaches the object as a click would: not when it is inactive, its collider is off or its button disabled.
    // Each receiver runs as script code (an exception is logged, the others still get the click).
    public static bool Tap(GameObject go)
    {
        if (!Reaches(go))
        {
            return false;
        }
        var buttons = go.GetComponents<UIButton>();
        foreach (var listener in go.GetComponents<UIEventListener>())
        {
            if (listener.onClick != null)
            {
                Player.Execute(() => listener.onClick(go));
            }
        }
        foreach (var button in buttons)
        {
            Player.Execute(() => EventDelegate.Execute(button.onClick));
        }
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    static bool Reaches(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        foreach (var box in go.GetComponents<BoxCollider>())
        {
            if (!box.enabled)
            {
                return false;
            }
        }
        foreach (var button in go.GetComponents<UIButton>())
        {
            if (!button.isEnabled)
            {
                return false;
            }
        }
        return true;
    }

    // Typing reaches a field as a tap does: its UIInput takes the text (its onChange runs) and its label shows it;
    // a field without a UIInput is the label the code reads.
    public static bool Type(string nameOrPath, string text)
    {
        var go = Player.Find(nameOrPath);
        if (!Reaches(go))
        {
            return false;
        }
        Player.Execute(() =>
        {
            go.GetComponent<UILabel>().text = text;
            foreach (var input in go.GetComponents<UIInput>())
            {
                input.value = text;
            }
        });
        return true;
    }

    // A drag reaches a slider as a tap does and sets its value (0 to 1; its onChange runs).
    public static bool Slide(string nameOrPath, float value)
    {
        var go = Player.Find(nameOrPath);
        if (!Reaches(go))
        {
            return false;
        }
        foreach (var slider in go.GetComponents<UIProgressBar>())
        {
            Player.Execute(() => slider.value = value);
        }
        return true;
    }

    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (var go in Player.ActiveObjects)
        {
            foreach (var label in go.GetComponents<UILabel>())
            {
                if (label.enabled && label.text.Length > 0)
                {
                    lines.Add(Player.PathOf(go) + ": " + label.text.Replace("\r", "").Replace('\n', ' '));
                }
            }
            foreach (var sprite in go.GetComponents<UISprite>())
            {
                if (sprite.enabled && sprite.spriteName.Length > 0)
                {
                    lines.Add(Player.PathOf(go) + " [sprite]: " + sprite.spriteName);
                }
            }
        }
        return lines;
    }
}
