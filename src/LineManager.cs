/*
 * Drives the on-screen display of slot win lines after a spin, using this object's children as the
 * line graphics, where child i draws line number i + 1. PlayAllWinningLinesAnimation starts a
 * coroutine that copies the spin result's lines, swapping "Big" icons for the wheel's large
 * sprites. It shows every line, or every icon frame, for two seconds. It then either cycles
 * through the lines one at a time, round after round, or sorts all winning icons by symbol and
 * animates each group once. mPreviousHighlightedIcons is the shared record of which icons are
 * currently raised and framed, so each step resets or raises only the difference. ResetAllWinLines
 * and HighlightOneLine let callers clear everything or show a single line directly.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Line manager.
/// </summary>
public class LineManager : MonoBehaviour
{
    private bool mIsWinningLineAtlasLoaded = false;
    /// <summary>
    /// Rebuilt on each run of the coroutine from SpinResult lines, with large-icon substitutions,
    /// and read by ShowAllIconFrames and the single-line loop.
    /// </summary>
    private List<WinningLine> resultWinningLine;

    /// <summary>
    /// Icons currently at HighlightIconDepth with frames shown. Diffing it against the next line's
    /// icons means icons shared by consecutive lines are never reset and re-raised.
    /// </summary>
    private List<UISprite> mPreviousHighlightedIcons = new List<UISprite>();
    /// <summary>
    /// Per-symbol buckets of winning icons, used only when lines are not rotated.
    /// ResetAnimationListGroup creates a key for every enum value, so the indexer in
    /// SetHighlightAnimationGroup always finds one.
    /// </summary>
    private Dictionary<SlotsConstants.Symbols, List<UISprite>> mAnimationListDictionary = new Dictionary<SlotsConstants.Symbols, List<UISprite>>();
    /// <summary>
    /// Receives the last zoomed or flashed icon group when HighlightOneLineWithAnimation finishes
    /// those branches.
    /// </summary>
    public UISprite[] ScaleAnimationGroup;

    public WinType winType;

    /// <summary>
    /// Invoked with the line being highlighted, only while Global.CanShowNoticeInMessageBox is
    /// false.
    /// </summary>
    public Action<WinningLine> OnUpdateWinMsg;

    public float AllLinesSwitchTime = 1f;
    public float BigHugeWinAllLinesSwitchTime = 4f;
    public float DisplayInterval = 2.4F;

    public FireworkManager FireworkManager;

    public GameObject WinningMask;

    /// <summary>
    /// Icons are set to DefaultIconDepth when reset and to HighlightIconDepth while part of the
    /// highlighted line.
    /// </summary>
    public int DefaultIconDepth;
    public int HighlightIconDepth;

    #region Public methods.

    /// <summary>
    /// Full teardown: hides the mask, line graphics, fireworks, scaling and frames, and empties the
    /// highlighted set so the next highlight treats every icon as new.
    /// </summary>
    public void ResetAllWinLines()
    {
        WinningMask.gameObject.SetActive(false);
        HideAllWinningLines();
        mPreviousHighlightedIcons.Clear();
        FireworkManager.StopAllFireworks();
        IconManager.Instance.StopAllScalingIcons();
        IconManager.Instance.HideAllIconFrames();

        // Depths on all wheels are restored only when the spin result has a WinningLines list;
        // otherwise icon depths are left as they are.
        if (SpinResult.Instance.WinningLines != null)
        {
            foreach (WheelController wheel in TableController.Instance.myAllWheels)
            {
                SetDepth(wheel.myIcons, DefaultIconDepth);
            }
        }
    }

    /// <summary>
    /// The line graphic is shown only when the mask option is on and isShow is true; every other
    /// case hides all line graphics. Icons leaving the set drop to default depth and lose frames,
    /// entering icons are raised and framed, and shared icons are left alone. With isShow false the
    /// method ends in a full ResetAllWinLines.
    /// </summary>
    public void HighlightOneLine(WinningLine winningLine, bool isShow)
    {
        if (EpisodeConfiguration.Instance.bShowWinLineMask && isShow)
        {
            ShowOneSingleWinningLine(winningLine.LineIndex, true);
        }
        else
        {
            HideAllWinningLines();
        }

        // Example: previous {A, B, C} and line {B, C, D} give iconsToRest {A} and iconsToHighlight
        // {D}.
        UISprite[] iconsToRest = mPreviousHighlightedIcons.Except(winningLine.WinningIcons).ToArray();
        UISprite[] iconsToHighlight = winningLine.WinningIcons.Except(mPreviousHighlightedIcons).ToArray();

        FireworkManager.StopAllFireworks();

        SetDepth(iconsToRest, DefaultIconDepth);
        IconManager.Instance.HideIconFrames(iconsToRest);
        if (isShow)
        {
            FireworkManager.PlayFireworks(winningLine.WinningIcons);

			SetDepth(iconsToHighlight, HighlightIconDepth);
            IconManager.Instance.ShowIconFrames(iconsToHighlight);
            // Replaced with the whole line, not just the new icons, so the next call diffs against
            // everything now highlighted.
            mPreviousHighlightedIcons = winningLine.WinningIcons.ToList();

            if (OnUpdateWinMsg != null && !Global.CanShowNoticeInMessageBox)
            {
                OnUpdateWinMsg(winningLine);
            }
        }
        else
        {
            ResetAllWinLines();
        }
    }

    /// <summary>
    /// linesIndex holds 1-based line numbers. For example, [1, 3] toggles children 0 and 2, leaves
    /// the others unchanged, and numbers beyond childCount match nothing.
    /// </summary>
    public void ShowAllWinningLines(int[] linesIndex, bool isVisible)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (linesIndex.Contains(i + 1))
            {
                transform.GetChild(i).gameObject.SetActive(isVisible);
            }
        }
    }

    /// <summary>
    /// Returns at once; the sequence runs as a coroutine owned by this component.
    /// </summary>
    public void PlayAllWinningLinesAnimation(int[] winlineArray, bool shouldRotateSingleLines)
    {
        StartCoroutine(PlayAllWinningLinesAnimationCoroutine(winlineArray, shouldRotateSingleLines));
    }

    #endregion Public methods.

    #region Unity methods.

    void Start()
    {
        // Tinted once at Start, so a level change afterwards does not recolor lines already
        // tinted.
        SetWinningLinesColor();
    }

    #endregion Unity methods.

    #region Regular methods.

    private void SetWinningLinesColor()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // The true argument includes inactive children, so hidden line graphics are tinted
            // too. Colors other than Blue and Green keep the texture's existing color.
            UITexture[] uiTextures = transform.GetChild(i).GetComponentsInChildren<UITexture>(true);
            foreach (UITexture texture in uiTextures)
            {
                switch (LevelManager.Instance.CurrentLevel.WinningLineColor)
                {
                    case WinningLine.Color.Blue:
                        texture.color = new Color32(0, 201, 254, 255);
                        break;
                    case WinningLine.Color.Green:
                        texture.color = new Color32(0, 255, 0, 255);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// lineIndex is 1-based; only child lineIndex - 1 is touched, and 0 or a value past childCount
    /// changes nothing.
    /// </summary>
    private void ShowOneSingleWinningLine(int lineIndex, bool isVisible)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject lineObjParent = transform.GetChild(i).gameObject;
            if (i == lineIndex - 1)
            {
                lineObjParent.SetActive(isVisible);
            }
        }
    }

    private void HideAllWinningLines()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void SetDepth(UISprite[] wheelIcons, int depth)
    {
        foreach(UISprite icon in wheelIcons)
        {
            // Null slots are expected here: the coroutine leaves an entry null when a large
            // sprite's name contains "Null".
            if (icon != null)
            {
                icon.depth = depth;
            }
        }
    }

    /// <summary>
    /// Returns the definition of the first icon that resolves to a non-WILD symbol whose enum name
    /// begins the sprite name. Otherwise it builds a WILD definition with AnimationType None, which
    /// HighlightOneLineWithAnimation handles in its default flashing branch.
    /// </summary>
    private Constants.IconDefinition GetNonWildIconProperties(UISprite[] wheelIcons)
    {
        if (wheelIcons != null)
        {
            foreach (UISprite icon in wheelIcons)
            {
                if (icon == null)
                {
                    continue;
                }
                string spriteName = icon.GetComponent<UISprite>().spriteName;
                SlotsConstants.Symbols symbol = SlotsConstants.Symbols.WILD;
                if (IconManager.Instance.GetSymbolBySprite(icon, out symbol))
                {
                    Constants.IconDefinition definition = IconManager.Instance.GetIconDefinitionBySymbol(symbol);

                    // Example: an icon resolving to symbol X is accepted only if its sprite name
                    // starts with "X"; an all-wild line falls through to the fallback.
                    if (definition != null && !definition.Symbol.Equals(SlotsConstants.Symbols.WILD) && spriteName.StartsWith(definition.Symbol.ToString()))
                    {
                        return definition;
                    }
                }
            }
        }

        return new Constants.IconDefinition("WILD",
                                                SlotsConstants.Symbols.WILD, Constants.ICON_ANIMATION_TYPE.None,
                                                Constants.NO_COROUTINE, Constants.NO_ICON_ANIMATION_ATLAS, Constants.NO_ICON_ANIMATION_RUNTIME,
                                                Constants.NO_KING_ANIMATION, Constants.NO_KING_ANIMATION_ATALS, Constants.NO_KING_ANIMATION_RUNTIME);
    }

    /// <summary>
    /// Diffs against mPreviousHighlightedIcons but never updates it, so the same set is subtracted
    /// for every line, and an icon shared by several lines is framed once per line. Fireworks play
    /// on every icon of every line.
    /// </summary>
    private void ShowAllIconFrames()
    {
        foreach(WinningLine winningLine in resultWinningLine)
        {
            UISprite[] iconsToHighlight = winningLine.WinningIcons.Except(mPreviousHighlightedIcons).ToArray();
            
            FireworkManager.PlayFireworks(winningLine.WinningIcons);

            SetDepth(iconsToHighlight, HighlightIconDepth);
            IconManager.Instance.ShowIconFrames(iconsToHighlight);
        }
    }

    /// <summary>
    /// With winningLine null, every highlighted icon is reset. With previousLine null, as on the
    /// first line, fireworks and line graphics are left alone, but icons not in the new line are
    /// still reset.
    /// </summary>
    private void ResetPreviousLine(WinningLine previousLine, WinningLine winningLine)
    {
        UISprite[] iconsToRest;
        if (winningLine != null)
        {
            iconsToRest = mPreviousHighlightedIcons.Except(winningLine.WinningIcons).ToArray();
        }
        else
        {
            iconsToRest = mPreviousHighlightedIcons.ToArray();
        }

        if (previousLine != null)
        {
            FireworkManager.StopAllFireworks();
            if (EpisodeConfiguration.Instance.bShowWinLineMask)
            {
                ShowOneSingleWinningLine(previousLine.LineIndex, false);
            }
        }

        SetDepth(iconsToRest, DefaultIconDepth);
        IconManager.Instance.HideIconFrames(iconsToRest);
    }

    /// <summary>
    /// Only icons not already highlighted are raised and framed, while fireworks restart on the
    /// whole line. The caller must then store the line in mPreviousHighlightedIcons to keep the
    /// diff correct.
    /// </summary>
    private void HighlightCurrentLine(WinningLine winningLine)
    {
        UISprite[] iconsToHighlight = winningLine.WinningIcons.Except(mPreviousHighlightedIcons).ToArray();

        FireworkManager.PlayFireworks(winningLine.WinningIcons);

        if (EpisodeConfiguration.Instance.bShowWinLineMask)
        {
            ShowOneSingleWinningLine(winningLine.LineIndex, true);

        }

        SetDepth(iconsToHighlight, HighlightIconDepth);
        IconManager.Instance.ShowIconFrames(iconsToHighlight);
    }

    private UISprite[] ConvertToUISpriteGroup(List<UISprite> spriteList)
    {
        UISprite[] spriteGroup = new UISprite[spriteList.Count];
        for (int i = 0; i < spriteList.Count; i++)
        {
            // Copies by position, so the array keeps the list's order and any null entries.
            spriteGroup.SetValue(spriteList[i], i);
        }

        return spriteGroup;
    }

    /// <summary>
    /// Replaces every bucket with a new list, discarding icons gathered on the previous pass.
    /// </summary>
    private void ResetAnimationListGroup()
    {
        foreach (SlotsConstants.Symbols symbol in Enum.GetValues(typeof(SlotsConstants.Symbols)))
        {
            mAnimationListDictionary[symbol] = new List<UISprite>();
        }
    }

    private void SetHighlightAnimationGroup(UISprite[] winIcons)
    {
        foreach (UISprite icon in winIcons)
        {
            SlotsConstants.Symbols symbol;
            if (IconManager.Instance.GetSymbolBySprite(icon, out symbol))
            {
                // An icon shared by several lines is added once, so it animates once per symbol
                // group. Icons whose symbol cannot be resolved are skipped.
                if (!mAnimationListDictionary[symbol].Contains(icon))
                    mAnimationListDictionary[symbol].Add(icon);
            }
        }
    }

    /// <summary>
    /// Starts one animation coroutine per non-empty bucket without waiting, so all symbol groups
    /// animate in parallel; this routine itself ends after one frame.
    /// </summary>
    private IEnumerator HighlightLinesWithAnimation()
    {
        foreach (SlotsConstants.Symbols spriteSymbol in mAnimationListDictionary.Keys)
        {
            if (mAnimationListDictionary[spriteSymbol].Count > 0)
            {
                Constants.IconDefinition iconDefinition = IconManager.Instance.GetIconDefinitionBySymbol(spriteSymbol);
                if (iconDefinition != null)
                {       
                    UISprite[] spriteGroup = ConvertToUISpriteGroup(mAnimationListDictionary[spriteSymbol]);
                    StartCoroutine(HighlightOneLineWithAnimation(spriteGroup, iconDefinition));
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Regular animations make two passes and king interactions make one. Each pass waits
    /// IconAnimationRunTime, then until icon and wild animations stop, then 0.5 s; with a runtime
    /// of 1.5 s, two passes take at least 4 s. Zooming and every other type make two passes of at
    /// least 1 s plus any wild animation, then stop scaling.
    /// </summary>
    private IEnumerator HighlightOneLineWithAnimation(UISprite[] winIcons, Constants.IconDefinition iconDefinition)
    {
        switch (iconDefinition.AnimationType)
        {
            case Constants.ICON_ANIMATION_TYPE.RegularAnimation:
            case Constants.ICON_ANIMATION_TYPE.KingInteractionAnimation:
                {
                    int count = iconDefinition.AnimationType == Constants.ICON_ANIMATION_TYPE.KingInteractionAnimation ? 1 : 2;
                    for (int i = 0; i < count; i++)
                    {
                        IconAnimation.Instance.PlayAnimationForIconGroup(iconDefinition.CoroutineName, winIcons);

                        // Wild icons in the group get their own animation alongside the symbol
                        // animation.
                        if (IconAnimation.Instance.ContainsWildIcons(winIcons))
                        {
                            IconAnimation.Instance.PlayWildAniamtion(winIcons);
                        }

                        yield return new WaitForSeconds(iconDefinition.IconAnimationRunTime);

                        // Polled every frame, so a pass lasts as long as the slower of the two
                        // animations.
                        while (IconAnimation.Instance.isPlayingIconsAnimation || IconAnimation.Instance.isPlayingWildAnimation)
                        {
                            yield return null;
                        }

                        yield return new WaitForSeconds(0.5f);
                    }
                }
                break;
            case Constants.ICON_ANIMATION_TYPE.Zooming:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (iconDefinition.AnimationType == Constants.ICON_ANIMATION_TYPE.Zooming)
                        {
                            IconManager.Instance.HighlightIconGroupByZooming(winIcons);
                        }
                        
                        if (IconAnimation.Instance.ContainsWildIcons(winIcons))
                        {
                            IconAnimation.Instance.PlayWildAniamtion(winIcons);
                        }

                        yield return new WaitForSeconds(1.0f);

                        while (IconAnimation.Instance.isPlayingWildAnimation)
                        {
                            yield return null;
                        }
                    }

                    // Stored before stopping, so ScaleAnimationGroup keeps the last group handled
                    // here.
                    ScaleAnimationGroup = winIcons;
                    IconManager.Instance.StopIconWheelAnimation(winIcons);
                    IconManager.Instance.StopAllScalingIcons();
                }
                break;
            default:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        IconManager.Instance.HighlightIconGroupByFlashing(winIcons);

                        if (IconAnimation.Instance.ContainsWildIcons(winIcons))
                        {
                            IconAnimation.Instance.PlayWildAniamtion(winIcons);
                        }

                        yield return new WaitForSeconds(
                            1.0f);
                        
                        while (IconAnimation.Instance.isPlayingWildAnimation)
                        {
                            yield return null;
                        }
                    }

                    ScaleAnimationGroup = winIcons;
                    IconManager.Instance.StopIconWheelAnimation(winIcons);
                    IconManager.Instance.StopAllScalingIcons();
                }
                break;
        }
    }

    /// <summary>
    /// Sound plays only in the first round. When rotating, it is looked up by the line's animation
    /// type. In the single non-rotating pass every line counts as the first round, so the regular
    /// sound is requested once per line.
    /// </summary>
    private void PlayWinlineSound(bool shouldRotateSingleLines, bool isFirstRound, Constants.IconDefinition iconDefinition)
    {
        if (isFirstRound)
        {
            if (shouldRotateSingleLines)
            {
                SoundManager.Instance.PlaySound(Constants.WINLINE_SOUND_DEFINITION[iconDefinition.AnimationType], false, -1f);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sound.WinlineRegularIconAnimation, false, -1f);
            }
        }
    }

    /// <summary>
    /// True when the sprite is absent from the group, compared with ==; an empty group returns
    /// true.
    /// </summary>
    private bool CheckUISpirteGroupDifference(UISprite[] group, UISprite sprite)
    {
        for (int i = 0; i < group.Length; i++)
        {
            if (group[i] == sprite) { return false; }
        }

        return true;
    }

    private IEnumerator PlayAllWinningLinesAnimationCoroutine(int[] winlineArray, bool shouldRotateSingleLines)
    {
        // A no-win spin exits before any line, mask or icon is touched.
        if (SpinResult.Instance.WinType == WinType.NoWin)
        {
            yield break;
        }

        // parse winning lines.
        resultWinningLine = new List<WinningLine>();
        foreach (WinningLine winningLine in SpinResult.Instance.WinningLines)
        {   
            // index is both the slot in showIcons and the wheel index, so the k-th icon of a line
            // is looked up on wheel k.
            int index = 0;
            UISprite[] showIcons = new UISprite[winningLine.WinningIcons.Length];
            foreach (UISprite sprite in winningLine.WinningIcons)
            {
                // Sprites whose names contain "Big" are swapped for the wheel's large sprite at
                // that row. If that sprite's name contains "Null", the slot stays null but index
                // still advances, keeping later icons aligned to their wheels.
                if (!sprite.spriteName.Contains("Big"))
                {
                    showIcons.SetValue(sprite, index);
                    index++;
                }
                else
                {
                    int rowIndex = TableController.Instance.myAllWheels[index].GetIconRowIndex(sprite);
                    UISprite bigSprite = TableController.Instance.myAllWheels[index].GetLargeIconSprite(index, rowIndex, sprite);
                    if (!bigSprite.spriteName.Contains("Null"))
                    {
                        showIcons.SetValue(bigSprite, index);
                    }
                    index++;
                }
            }

            // A new WinningLine carries the same index and win with the substituted icons; the
            // SpinResult lines themselves are not modified.
            WinningLine winLine = new WinningLine(winningLine.LineIndex, winningLine.LineWin, showIcons);
            resultWinningLine.Add(winLine);
        }

        // Phase one, held for two seconds: all lines with the mask option, otherwise frames and
        // fireworks on every winning icon.
        if (EpisodeConfiguration.Instance.bShowWinLineMask)
        {
            ShowAllWinningLines(winlineArray, true);
        }
        else
        {
            ShowAllIconFrames();
        }

        yield return new WaitForSeconds(2.0f);

        if(EpisodeConfiguration.Instance.bShowWinLineMask)
        {
            WinningMask.gameObject.SetActive(true);
        }
        else
        {
            IconManager.Instance.HideAllIconFrames();
            FireworkManager.StopAllFireworks();
        }

        // When rotating, all line graphics are hidden so each can be shown alone later. Otherwise
        // frames are shown again for the whole group animation.
        if (shouldRotateSingleLines)
        {
            ShowAllWinningLines(winlineArray, false);
        }
        else
        {
            ShowAllIconFrames();
            if (!EpisodeConfiguration.Instance.bShowWinLineMask)
            {
                ShowAllWinningLines(winlineArray, false);
            }
        }

		// Kept across rounds, so the first line of a new round resets the last line of the
		// previous one.
		WinningLine previousLine = null;
		
		// Animations for single lines.
		bool isFirstRound = true;
        // The count is checked only at the start of a round. When rotating, rounds repeat until
        // the spin result's list is emptied; the non-rotating path leaves after one pass.
        while (true)
        {
            if (SpinResult.Instance.WinningLines.Count == 0)
            {
                break;
            }

            ResetAnimationListGroup();
            foreach (WinningLine winningLine in resultWinningLine)
            { 
                // Update message box
                if (shouldRotateSingleLines)
                {
                    // Begin rotate winLines
                    ResetPreviousLine(previousLine, winningLine);
                    HighlightCurrentLine(winningLine);
                    // Must follow HighlightCurrentLine, which diffs against the old set.
                    mPreviousHighlightedIcons = winningLine.WinningIcons.ToList();

                    if (OnUpdateWinMsg != null && !Global.CanShowNoticeInMessageBox)
                    {
                        OnUpdateWinMsg(winningLine);
                    }
                }

                // Chosen per line, so each line animates according to its first non-wild symbol.
                Constants.IconDefinition iconDefinition = GetNonWildIconProperties(winningLine.WinningIcons);
                
                // Play animations on icons.
                IEnumerator HighlightOneLineWithAnimationCoroutine = HighlightOneLineWithAnimation(winningLine.WinningIcons, iconDefinition);

                // Play Wiline animaion sound.
                PlayWinlineSound(shouldRotateSingleLines, isFirstRound, iconDefinition);

                if (shouldRotateSingleLines)
                {
                   // Hold on for a couple of seconds.
                    yield return StartCoroutine(HighlightOneLineWithAnimationCoroutine);
                }
                else
                {
                    // Instead of animating now, the line's icons are added to the symbol buckets
                    // for a single grouped animation after the loop.
                    SetHighlightAnimationGroup(winningLine.WinningIcons);
                }

                previousLine = winningLine;
            }
         
            if (!shouldRotateSingleLines)
            {
                // Not awaited: the final three-second delay runs alongside the group animations.
                StartCoroutine(HighlightLinesWithAnimation());

                break;
            }

            isFirstRound = false;
        }

        // Delay the animations of the singlelines.
        yield return new WaitForSeconds(3.0f); 
        
		// Reached only after the loop breaks. It hides every winning line and the mask after the
		// final three-second wait.
		ShowAllWinningLines(winlineArray, false);
        this.WinningMask.gameObject.SetActive (false);
        // This turns off all lines for the winline
        yield return null;
    }

    #endregion Regular methods.
}
