/*
 * Keeps a singleton that turns reel icons into the wild sprite, shows or hides win frames, and
 * runs coroutine animations that pulse, flash, shrink or move icons. The animations share
 * mAnimatedIcons. StartIconAnimation saves each icon's original scale and color and stamps it with
 * a fresh animation id. A coroutine changes only the icons whose stamp still matches its id, so a
 * newer animation takes over an icon and the older coroutine stops once it owns none. Stopping
 * restores the saved look and drops the entry. Moved icons go in their own list until
 * DestroyAllMovingIcons destroys them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Win frames, zoom/flash/scale/move of reel icons, wilds on the wild wheels and symbol look-ups.
/// </summary>
public class IconManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    public static IconManager Instance;

    public float HighlightSeconds = 1f;
    /// <summary>
    /// With the defaults of 1 second and 0.25 seconds, a flash run makes four alpha steps.
    /// </summary>
    public float FlashInterval = 0.25f;
    /// <summary>
    /// Peak scale multiplier reached in the middle of each pulse.
    /// </summary>
    public float ZoomScale = 1.2f;
    public float IconScaleSeconds = 1f;
    /// <summary>
    /// Scale factor that shrink mode interpolates toward.
    /// </summary>
    public float ShrinkScale = 0.3f;

    /// <summary>
    /// The icon's look from before its first animation, plus the id of the animation that currently
    /// owns it.
    /// </summary>
    private class IconState
    {
        public int AnimationId;
        public Vector3 Scale;
        public Color Color;
    }

    /// <summary>
    /// Scale and Color are saved only on first claim, so overlapping animations still restore the
    /// true original and not a mid-animation value.
    /// </summary>
    private Dictionary<UISprite, IconState> mAnimatedIcons = new Dictionary<UISprite, IconState>();
    /// <summary>
    /// Entries are not removed when a move finishes; only DestroyAllMovingIcons clears the list.
    /// </summary>
    private List<UISprite> mMovingIcons = new List<UISprite>();
    private int mAnimationId;

    void Awake()
    {
        Instance = this;
    }

    #region Wilds

    public void ChangedToWildIcons(Global.InteractionRewardType powerType, UISprite[] bonusSymbolSprites = null)
    {
        switch (powerType)
        {
            // Locks all three visible rows of reel index 0; the next case does the same for reel
            // index 2.
            case Global.InteractionRewardType.Strike_3LockedWildsReel1:
                SetWildWheel(0);
                break;
            case Global.InteractionRewardType.Strike_3LockedWildsReel3:
                SetWildWheel(2);
                break;
            case Global.InteractionRewardType.Trick_2WildsAddedRandomly:
                // Each group holds a wheel index first and an icon number second.
                foreach (int[] group in PuppyTricksHelper.Trick_2WildRadomGroup.Values)
                {
                    SetWildIcon(group[0], group[1]);
                }
                break;
            case Global.InteractionRewardType.None:
                // With no reward, only the sprite names change; each icon keeps its current atlas.
                if (bonusSymbolSprites != null)
                {
                    foreach (UISprite icon in bonusSymbolSprites)
                    {
                        icon.spriteName = Constants.IconSpriteName[SlotsConstants.Symbols.WILD];
                    }
                }
                break;
            default:
                break;
        }
    }

    private void SetWildWheel(int wheelIndex)
    {
        for (int i = 1; i <= 3; i++)
        {
            SetWildIcon(wheelIndex, i);
        }
    }

    // iconNumber 1..3 is the visible row, as in the wild wheel's children "icon1".."icon3".
    private void SetWildIcon(int wheelIndex, int iconNumber)
    {
        UISprite wildIcon = TableController.Instance.WildWheels[wheelIndex].transform.FindChild("icon" + iconNumber).GetComponent<UISprite>();
        // Takes the atlas from the wheel's icon at index iconNumber + 2, so the wild sprite name
        // is resolved in that atlas.
        wildIcon.atlas = TableController.Instance.myAllWheels[wheelIndex].myIcons[iconNumber + 2].atlas;
        wildIcon.spriteName = Constants.IconSpriteName[SlotsConstants.Symbols.WILD];
        wildIcon.enabled = true;
    }

    #endregion

    #region Symbols

    public Constants.IconDefinition GetIconDefinitionBySymbol(SlotsConstants.Symbols symbol)
    {
        // Linear scan of the current level's definitions; returns null when no entry matches.
        foreach (Constants.IconDefinition definition in Constants.ICON_DEFINITION[LevelManager.Instance.CurrentLevel.Index])
        {
            if (definition.Symbol == symbol)
            {
                return definition;
            }
        }
        return null;
    }

    public bool GetSymbolBySprite(UISprite icon, out SlotsConstants.Symbols symbol)
    {
        // Whenever the method returns false, symbol is left as WILD.
        symbol = SlotsConstants.Symbols.WILD;
        if (icon == null || string.IsNullOrEmpty(icon.spriteName) || icon.spriteName.Contains("Null"))
        {
            return false;
        }

        // WheelController's look-up falls back to WILD; only a name that starts with the symbol's is one.
        symbol = TableController.Instance.myAllWheels[0].GetSymbol(icon.spriteName);
        return icon.spriteName.StartsWith(Constants.IconSpriteName[symbol]);
    }

    public UISprite GetIconToHighlight(UISprite icon, int wheelIndex)
    {
        WheelController wheel = TableController.Instance.myAllWheels[wheelIndex];
        // Finds the icon's row on its wheel, then asks that wheel for the large sprite for that
        // row.
        return wheel.GetLargeIconSprite(wheelIndex, wheel.GetIconRowIndex(icon), icon);
    }

    #endregion

    #region Frames

    public void ShowIconFrames(UISprite[] icons)
    {
        SetIconFrames(icons, true);
    }

    public void HideIconFrames(UISprite[] icons)
    {
        SetIconFrames(icons, false);
    }

    public void HideAllIconFrames()
    {
        foreach (WheelController wheel in TableController.Instance.myAllWheels)
        {
            SetIconFrames(wheel.myIcons, false);
        }
    }

    private void SetIconFrames(UISprite[] icons, bool isVisible)
    {
        foreach (UISprite icon in icons)
        {
            // Each non-null icon needs children named winFrame and winBg; if either is missing,
            // the chained calls throw.
            if (icon != null)
            {
                icon.transform.FindChild("winFrame").gameObject.SetActive(isVisible);
                icon.transform.FindChild("winBg").gameObject.SetActive(isVisible);
            }
        }
    }

    #endregion

    #region Zoom, flash, scale and move

    public void HighlightIconGroupByZooming(UISprite[] icons)
    {
        // Zooms once over HighlightSeconds, then restores the icons.
        StartCoroutine(PulseIcons(icons, StartIconAnimation(icons), HighlightSeconds, false));
    }

    public void HighlightIconGroupByFlashing(UISprite[] icons)
    {
        StartCoroutine(FlashIcons(icons, StartIconAnimation(icons)));
    }

    /// <summary>
    /// mode 0 pulses the icons until they are stopped; mode 1 shrinks them over the duration.
    /// Returns the seconds one round takes.
    /// </summary>
    public float PlayIconScale(UISprite[] icons, int mode, float duration = 0)
    {
        // A duration of zero or less falls back to IconScaleSeconds.
        float seconds = duration > 0 ? duration : IconScaleSeconds;
        int animationId = StartIconAnimation(icons);
        // Any mode other than 0 shrinks.
        StartCoroutine(mode == 0 ? PulseIcons(icons, animationId, seconds, true) : ShrinkIcons(icons, animationId, seconds));
        return seconds;
    }

    public float PlayIconScale(UISprite icon, int mode, float duration)
    {
        return PlayIconScale(new UISprite[] { icon }, mode, duration);
    }

    public void StopIconWheelAnimation(UISprite[] icons)
    {
        foreach (UISprite icon in icons)
        {
            // Ignores icons that no animation is tracking.
            if (icon != null && mAnimatedIcons.ContainsKey(icon))
            {
                ResetIcon(icon);
                mAnimatedIcons.Remove(icon);
            }
        }
    }

    public void StopAllScalingIcons()
    {
        foreach (UISprite icon in mAnimatedIcons.Keys)
        {
            if (icon != null)
            {
                ResetIcon(icon);
            }
        }
        // Clears the dictionary after the loop, because removing entries while enumerating the
        // keys would throw.
        mAnimatedIcons.Clear();
    }

    public void PlayIconMove(UISprite icon, Vector3 targetWorldPos, float duration)
    {
        mMovingIcons.Add(icon);
        StartCoroutine(MoveIcon(icon, targetWorldPos, duration));
    }

    public void DestroyAllMovingIcons()
    {
        foreach (UISprite icon in mMovingIcons)
        {
            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
        }
        mMovingIcons.Clear();
    }

    private int StartIconAnimation(UISprite[] icons)
    {
        // Every call gets a new id, and icons held by a running animation move to this one.
        mAnimationId++;
        foreach (UISprite icon in icons)
        {
            if (icon != null)
            {
                if (!mAnimatedIcons.ContainsKey(icon))
                {
                    mAnimatedIcons[icon] = new IconState { Scale = icon.transform.localScale, Color = icon.color };
                }
                mAnimatedIcons[icon].AnimationId = mAnimationId;
            }
        }
        return mAnimationId;
    }

    // Applies the update to the icons still owned by this animation; false when none is left.
    private bool UpdateIcons(UISprite[] icons, int animationId, Action<UISprite, IconState> update)
    {
        bool isPlaying = false;
        foreach (UISprite icon in icons)
        {
            IconState state;
            // An icon that a newer animation has taken over is skipped here.
            if (icon != null && mAnimatedIcons.TryGetValue(icon, out state) && state.AnimationId == animationId)
            {
                update(icon, state);
                isPlaying = true;
            }
        }
        return isPlaying;
    }

    private void EndIconAnimation(UISprite[] icons, int animationId)
    {
        List<UISprite> endedIcons = new List<UISprite>();
        // Collects only the icons this animation still owns, so icons a newer animation took over
        // are not reset.
        UpdateIcons(icons, animationId, (icon, state) => endedIcons.Add(icon));
        StopIconWheelAnimation(endedIcons.ToArray());
    }

    private void ResetIcon(UISprite icon)
    {
        // The icon must still have an entry, or the indexer throws.
        icon.transform.localScale = mAnimatedIcons[icon].Scale;
        icon.color = mAnimatedIcons[icon].Color;
    }

    private IEnumerator PulseIcons(UISprite[] icons, int animationId, float seconds, bool isLoop)
    {
        float elapsed = 0f;
        while (isLoop || elapsed < seconds)
        {
            // With ZoomScale 1.2 and 1 second, the factor is 1 at 0 s, 1.2 at 0.5 s and back to 1
            // at 1 s; the absolute value lets a looping pulse repeat every period.
            float factor = 1f + (ZoomScale - 1f) * Mathf.Abs(Mathf.Sin(Mathf.PI * elapsed / seconds));
            if (!UpdateIcons(icons, animationId, (icon, state) => icon.transform.localScale = state.Scale * factor))
            {
                yield break;
            }
            yield return null;
            // Time advances after the frame yields, so the first frame always draws at factor 1.
            elapsed += Time.deltaTime;
        }
        EndIconAnimation(icons, animationId);
    }

    private IEnumerator FlashIcons(UISprite[] icons, int animationId)
    {
        bool isDim = true;
        // With the defaults, elapsed takes the values 0, 0.25, 0.5 and 0.75, giving dim, full,
        // dim, full, then the icons are restored.
        for (float elapsed = 0f; elapsed < HighlightSeconds; elapsed += FlashInterval)
        {
            float alpha = isDim ? 0.3f : 1f;
            // Alpha scales the saved alpha, not the current one, so repeated dimming does not
            // compound.
            if (!UpdateIcons(icons, animationId, (icon, state) => icon.color = new Color(state.Color.r, state.Color.g, state.Color.b, state.Color.a * alpha)))
            {
                yield break;
            }
            isDim = !isDim;
            yield return new WaitForSeconds(FlashInterval);
        }
        EndIconAnimation(icons, animationId);
    }

    private IEnumerator ShrinkIcons(UISprite[] icons, int animationId, float seconds)
    {
        for (float elapsed = 0f; elapsed < seconds; elapsed += Time.deltaTime)
        {
            // Halfway through, with ShrinkScale 0.3, the factor is 0.65.
            float factor = Mathf.Lerp(1f, ShrinkScale, elapsed / seconds);
            if (!UpdateIcons(icons, animationId, (icon, state) => icon.transform.localScale = state.Scale * factor))
            {
                yield break;
            }
            // The loop never calls EndIconAnimation, so the icons stay shrunk and tracked until a
            // stop call restores them; the last frame's factor may not reach ShrinkScale exactly.
            yield return null;
        }
    }

    private IEnumerator MoveIcon(UISprite icon, Vector3 targetWorldPos, float duration)
    {
        Vector3 startPos = icon.transform.position;
        // Unity's null check stops the loop once the icon has been destroyed, for example by
        // DestroyAllMovingIcons.
        for (float elapsed = 0f; elapsed < duration && icon != null; elapsed += Time.deltaTime)
        {
            // Straight-line interpolation between the start position and the target.
            icon.transform.position = startPos + (targetWorldPos - startPos) * (elapsed / duration);
            yield return null;
        }
        if (icon != null)
        {
            // Snaps to the exact target, because the last frame's fraction stays below 1.
            icon.transform.position = targetWorldPos;
        }
    }

    #endregion
}
