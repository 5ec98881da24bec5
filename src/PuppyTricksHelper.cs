/*
 * Drives the puppy-tricks bonus feature: a health-hearts panel, a trick-selection panel, the feed
 * and heal prompts, and buying more tricks with gems or a purchase. The puppy's health is never
 * stored as a live value; it is derived each time from a stored mark minus whole days since the
 * last feed or heal, and every display and price reads it through GetCurrentHealthMark. When a
 * bonus game is won, StartPuppyTrickMode waits for other popups and the tips window, then opens
 * the tricks panel and waits until the popup manager no longer reports it. All buttons route
 * through ClickHandler. The selected trick lives in the static UIPositionSelected, and
 * GetTrickType maps it back to a trick type for every reward, price and animation lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PuppyTricksHelper : MonoBehaviour
{
    /// <summary>
    /// Sprite depths for trick buttons: every button is reset to the default depth, and the
    /// selected one is raised to the highlight depth so it draws above its neighbours.
    /// </summary>
    private const int DefaultItemDepth = 2;
    private const int HighLightItemDepth = 5;

    /// <summary>
    /// Cost rules
    /// </summary>
    private const int CostGemsPerHealth = 1;

    /// <summary>
    /// Selects the prompt's behaviour: Feed and Heal act when OK is pressed, while the _Not
    /// variants only inform, so the Not Now button is hidden and OK simply closes the prompt.
    /// </summary>
    public enum PuppyTrickFeedOrHealTypeEnum
    {
        Feed = 0,
        Feed_Not = 1,
        Heal = 2,
        Heal_Not = 3,
    };

    public GameObject HealthMarkPanel;
    public GameObject[] HealthHearts;
    public UILabel HealthLabel;

    public GameObject PuppyTricksPanel;
    public GameObject LeftSelectionArrow;
    public GameObject RightSelectionArrow;
    public GameObject JumpButton;
    public GameObject CatchTreatButton;
    public GameObject CatchBallButton;
    public GameObject ChaseTailButton;
    public GameObject ShakeHandButton;
    public UILabel JumpUILabel;
    public UILabel CatchTreatUILabel;
    public UILabel CatchBallUILabel;
    public UILabel ChaseTailUILabel;
    public UILabel ShakeHandUILabel;
    public GameObject[] HealthHeartsInTricksPanel;
    public UILabel PuppyPowerActivatedLabel;
    public GameObject PuppyIcon;
    public UILabel TrickRewardInfo;
    public GameObject FeedBtn;
    public GameObject HealBtn;

    public GameObject PromptDialogPanel;
    public GameObject DialogOKBtn;
    public GameObject DialogNotNowBtn;
    public UILabel PromptInfo;
    public GameObject BubbleMessageBox;
    public UILabel BubbleMessageBoxLabel;

    public GameObject GoBtn;
    public GameObject PuppyMask;

    public GameObject NotEnoughTrickRemind;
    public GameObject GetByGemsBtn;
    public GameObject GetByPurchaseBtn;

    /// <summary>
    /// These four references are looked up by name and rebound to ClickHandler each time the
    /// out-of-tricks reminder is shown; ClickHandler compares clicked objects against them.
    /// </summary>
    private GameObject mCanceBonusBtn;
    private GameObject mConfirmDialog;
    private GameObject mConfirmYesBtn;
    private GameObject mConfirmGobackBtn;

    /// <summary>
    /// Set in Awake to the newest instance, and used by this class's own coroutines and pricing as
    /// well as by callers elsewhere.
    /// </summary>
    public static PuppyTricksHelper Instance = null;

    /// <summary>
    /// Time of the last heart refresh; Update compares against it to redraw at most about every
    /// five minutes.
    /// </summary>
    private System.DateTime TimeHealthMarksLastUpdated = System.DateTime.MinValue;

    /// <summary>
    /// Captured in Start before any reward text is shown, so DisplayTrickRewardInfo can snap the
    /// label back to it every time.
    /// </summary>
    private Vector3 RewardTextDefaultPosition;
    
    /// <summary>
    /// Index (0 to 4) of the selected trick slot. Being static, it outlives this component, so a
    /// reopened panel restores the last choice.
    /// </summary>
    private static int UIPositionSelected = 0;

    /// <summary>
    /// Scratch value overwritten by GetPuppyHealthStateFromHealthMark on every call.
    /// </summary>
    private AnimationManager.PuppyHealthState PuppyHealthState = new AnimationManager.PuppyHealthState();

    /// <summary>
    /// Spins left for the active trick reward; SetBonusGameRewardInfo sets it to the trick's
    /// SpinCount.
    /// </summary>
    public static int CountRemaining = 0;
    /// <summary>
    /// Keys 1 and 2 each hold a pair {first, second}; first is in 0..4 and second in 1..3, as drawn
    /// by Get2RandomWilds.
    /// </summary>
    public static Dictionary<int, int[]> Trick_2WildRadomGroup = new Dictionary<int, int[]>();

    //Puppy trick feed or heal
    private PuppyTrickFeedOrHealTypeEnum FeedOrHealPopUpType;

    /// <summary>
    /// Gem price of one trick, cached when the out-of-tricks reminder is shown; the gems button and
    /// RefreshOutOfTricksPopupData compare the player's gems against it.
    /// </summary>
    private int gemsForExchangeTrickPack1;
    /// <summary>
    /// Written by every GemsForExchangeTrick call that finds a match, so it holds the last matched
    /// entry's position; the gems purchase in ClickHandler credits that position.
    /// </summary>
    private int trickPositionInDBArray;

    /// <summary>
    /// Callback handler
    /// </summary>
    private System.Action<Constants.BonusGameReward> LaunchBtnClick;

    /// <summary>
    /// Registers listeners here rather than in Start, so clicks are bound before any other object's
    /// Start can open the panel.
    /// </summary>
    void Awake()
    {
        Instance = this;
        RegistListener();
    }

    void Start()
    {
        // Assignment, not +=, so this instance replaces any earlier handler; OnDestroy clears it
        // again.
        GamePlayer.OnPuppyTrickDataUpdated = OnPuppyDataUpdated;

        //Init puppy trick dict with UI info
        InitButtonsInPuppyTrickDictionary();

        RewardTextDefaultPosition = TrickRewardInfo.transform.localPosition;
        ShowHealthMarkPanel();
        TimeHealthMarksLastUpdated = System.DateTime.UtcNow;
    }

    /// <summary>
    /// Binds each trick definition to its scene button and count label, so later code can reach a
    /// trick's UI through the shared dictionary. Only fields of existing entries are written and no
    /// keys are added or removed, so changing them while enumerating Values is allowed.
    /// </summary>
    private void InitButtonsInPuppyTrickDictionary()
    {
        foreach (Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            switch (trickDefinition.trickType)
            {
                case Global.TrickType.Jump:
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickButton = JumpButton;
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickCount = JumpUILabel;
                    break;
                case Global.TrickType.CatchTreat:
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickButton = CatchTreatButton;
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickCount = CatchTreatUILabel;
                    break;
                case Global.TrickType.CatchBall:
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickButton = CatchBallButton;
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickCount = CatchBallUILabel;
                    break;
                case Global.TrickType.ChaseTail:
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickButton = ChaseTailButton;
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickCount = ChaseTailUILabel;
                    break;
                case Global.TrickType.ShakeHand:
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickButton = ShakeHandButton;
                    Constants.puppyTrickDictionary[trickDefinition.trickType].trickCount = ShakeHandUILabel;
                    break;
            }
        }
    }

    void Update()
    {
        // Hearts fade by whole days since the last feed, so a redraw every few minutes catches a
        // day boundary while the game stays open.
        if ((System.DateTime.UtcNow - TimeHealthMarksLastUpdated).TotalMinutes > 5)
        {
            CheckAndUpdateHealthMark();
            TimeHealthMarksLastUpdated = System.DateTime.UtcNow;
        }
    }
	//Need refactor: should not so coupling
	public void Get2RandomWilds(){
		// Cleared first so the two Add calls below never hit a duplicate key.
		Trick_2WildRadomGroup.Clear ();
		// Random.Range with ints excludes its upper bound, so the first value is 0..4 and the
		// second 1..3.
		int[] groupNum_1 = {Random.Range(0,5), Random.Range(1,4)};
		int[] groupNum_2 = {Random.Range(0,5), Random.Range(1,4)};
		// Draws the second pair again until it differs from the first in at least one element, so
		// the two entries are never identical.
		while (groupNum_2[0] == groupNum_1[0] && groupNum_2[1] == groupNum_1[1]) {
			groupNum_2[0] = Random.Range(0,5);
			groupNum_2[1] = Random.Range(1,4);
		}
		Trick_2WildRadomGroup.Add (1, groupNum_1);
		Trick_2WildRadomGroup.Add (2, groupNum_2);
	}

	/// <summary>
	/// True only while CatchTreat is selected and either stored pair has 2 or 3 as its first
	/// element; for any other trick it is false regardless of the pairs.
	/// </summary>
	public bool RandomWildsIn3Or4Wheel(){
		if (GetTrickType() == Global.TrickType.CatchTreat) {
			foreach(KeyValuePair<int, int[]> item in Trick_2WildRadomGroup){
				int[] groupNum = item.Value;
				if(groupNum[0] == 2 || groupNum[0] == 3){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false only on the web player, and only when some trick animation's atlas bundle
	/// (atlas name plus ".assetbundle") is not cached yet; on other platforms it always returns
	/// true.
	/// </summary>
	private bool GetPuppyTricksResourcesState() {
		IDictionaryEnumerator item = Constants.PUPPY_TRICK_ANIMATION_DEFINITION.GetEnumerator();
		while (item.MoveNext()) {
			string assetBundleName = Constants.PUPPY_TRICK_ANIMATION_DEFINITION[(Global.TrickType)item.Key].Atlas + ".assetbundle";

			if(!ResourcesManager.Instance.IsResourceCached(assetBundleName) && Global.IsWebPlayer) {
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// All four conditions must hold: a bonus game was won, neither puppy-trick nor strike-back
    /// power is already active, and the animation bundles are available.
    /// </summary>
    public bool ShouldPlayPuppyTricks()
    {
        if (SpinResult.Instance.WonBonusGame &&
            !Global.isPuppyTrickPowerActive &&
            !Global.isStrikeBackPowerActive &&
			GetPuppyTricksResourcesState())
        {
            return true;
        }
        return false;
    }

    private IEnumerator ProcessPuppyTricksPanel()
    {
        Instance.ShowPuppyTricksPanel();

        // Keeps the calling coroutine suspended while the panel is open, so StartPuppyTrickMode
        // resumes only after the player picks a trick or forfeits.
        while (PopupWindowManager.Instance.IsShowingPopupWindowByType(PopupWindowManager.PopupWindowType.PuppyTrickPanel))
        {
            yield return null;
        }
        yield return null;
    }

    private void SetBonusGameRewardInfo()
    {
        //set DownMenu

        int spinCount = Constants.PuppyTrickRewards[Instance.GetTrickType()].SpinCount;
        // For example, an Info text plus a SpinCount of 3 becomes that text followed by " for next
        // 3 spins".
        DownMenu.Instance.UpdateBonusGameRewardText(Constants.PuppyTrickRewards[Instance.GetTrickType()].Info +
                                                    string.Format(" for next {0} spins", spinCount));
        CountRemaining = spinCount;
    }

    /// <summary>
    /// Order matters: the power flag and reward chips are reset and the wilds drawn first, then the
    /// coroutine waits for every popup to close, shows the bonus tips window and waits for it, and
    /// only then opens the tricks panel with background music paused.
    /// </summary>
    public IEnumerator StartPuppyTrickMode()
    {
        Global.isPuppyTrickPowerActive = true;
        Global.BonusGameRewardChips = 0;

        //Get 2 random wilds for CatchTreat trick
		Instance.Get2RandomWilds ();
		// Wait for any popup already on screen, so the tips window does not stack on top of it.
		while (PopupWindowManager.Instance.IsPopupWindowShowing)
        {
            yield return null;
        }

        SoundManager.Instance.StartCelebrationPopUpMusic();
        BonusGameTipsWindow.Instance.ShowBonusGameTipsWindows(BonusGameType.BONUS_PUPPYTRICKS);

        while (BonusGameTipsWindow.Instance.isBonusGameWindowShowing)
        {
            yield return null;
        }
        SoundManager.Instance.EndCelebrationPopUpMusic();
        SoundManager.Instance.PauseBackgroundMusic();
        yield return StartCoroutine(ProcessPuppyTricksPanel());
        SoundManager.Instance.UnPauseBackgroundMusic();
    }

    /// <summary>
    /// Reverses StartPuppyTrickMode and ExecutePuppyTrickAction: clears the power flag and chips,
    /// stops the trick animation, resets the wild wheels, and hides and empties the bottom-menu
    /// reward text.
    /// </summary>
    public void StopPuppyTrickMode()
    {
        Global.isPuppyTrickPowerActive = false;
        Global.BonusGameRewardChips = 0;
        PuppyAnimationManager.Instance.StopPuppyAnimation();
        TableController.Instance.ResetWildWheels();
        DownMenu.Instance.BonusGameRewardInfo.SetActive(false);
        DownMenu.Instance.BonusGameRewardInfo.GetComponent<UILabel>().text = string.Empty;
        AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle, null);
    }

    public void InitAction(System.Action<Constants.BonusGameReward> launchBtnClick)
    {
        LaunchBtnClick = launchBtnClick;
    }

    /// <summary>
    /// Used when the tricks panel closes and at start; the two panels are shown one at a time.
    /// </summary>
    public void ShowHealthMarkPanel()
    {
        HealthMarkPanel.SetActive(true);
        PuppyTricksPanel.SetActive(false);
        DisplayHealthHearts(HealthHearts, GetCurrentHealthMark());
    }

    /// <summary>
    /// Redraws only while the health panel is visible; the tricks panel redraws its own hearts when
    /// it opens.
    /// </summary>
    public void CheckAndUpdateHealthMark()
    {
        if (HealthMarkPanel.activeSelf)
        {
            DisplayHealthHearts(HealthHearts, GetCurrentHealthMark());
        }
    }

    /// <summary>
    /// StopCoroutine by string only stops a coroutine started by the same string, which is why
    /// ShowPuppyBubbleText is always started by name. The alternating low-energy hint runs only
    /// when health is below 5.
    /// </summary>
    private void ShowPuppyBubbleForPanel()
    {
        StopCoroutine("ShowPuppyBubbleText");

        BubbleMessageBox.transform.localPosition = new Vector3(-115, 50);
        BubbleMessageBox.SetActive(true);
        BubbleMessageBoxLabel.text = "Let me help you win more. Pick one of my secret powers!";
        if (GetCurrentHealthMark() != 5)
        {
            StartCoroutine("ShowPuppyBubbleText");
        }
    }

    /// <summary>
    /// Swaps the bubble between the two messages and positions every 3 seconds; the loop ends on
    /// its own once the bubble is deactivated.
    /// </summary>
    private IEnumerator ShowPuppyBubbleText()
    {
        while (BubbleMessageBox.activeSelf)
        {
            if (BubbleMessageBoxLabel.text == "Let me help you win more. Pick one of my secret powers!")
            {
                BubbleMessageBoxLabel.text = "I don't have enough energy to do a trick for more than 1 spin.";
                BubbleMessageBox.transform.localPosition = new Vector3(-115, -50);
            }
            else
            {
                BubbleMessageBoxLabel.text = "Let me help you win more. Pick one of my secret powers!";
                BubbleMessageBox.transform.localPosition = new Vector3(-115, 50);
            }
            yield return new WaitForSeconds(3);
        }
    }

    public void HidePuppyBubbleForPanel()
    {
        StopCoroutine("ShowPuppyBubbleText");

        BubbleMessageBox.SetActive(false);
    }

    /// <summary>
    /// Marks the panel as an open popup with the popup manager (ProcessPuppyTricksPanel waits on
    /// that), redraws the panel hearts and counts, reselects the remembered slot, and restarts the
    /// blinking highlight so only one copy runs.
    /// </summary>
    public void ShowPuppyTricksPanel()
    {
        AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyStop, null);
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.PuppyTrickPanel);
        HealthMarkPanel.SetActive(false);
        PuppyTricksPanel.SetActive(true);
        DisplayHealthHearts(HealthHeartsInTricksPanel, GetCurrentHealthMark());
        PuppyPowerActivatedLabel.enabled = true;
        ShowPuppyIcon(true);
        ShowPuppyBubbleForPanel();
        PuppyMask.SetActive(true);
        RefreshTrickCounts();
        SelectTrick(UIPositionSelected);

        // Stopped before starting so reopening the panel never leaves two blink loops fighting
        // over the same colour.
        StopCoroutine("HighlightSelectedButton");
        StartCoroutine("HighlightSelectedButton");
    }

    void ShowPuppyIcon(bool value)
    {
        PuppyIcon.GetComponent<UISprite>().enabled = value;
    }

    /// <summary>
    /// Undoes ShowPuppyTricksPanel, tells the popup manager the panel is gone (releasing
    /// ProcessPuppyTricksPanel), and starts the coroutine that stops the puppy animation later.
    /// </summary>
    private void ClosePuppyTricksPanel()
    {
        PuppyPowerActivatedLabel.enabled = false;
        PuppyMask.SetActive(false);
        HidePuppyBubbleForPanel();
        ShowHealthMarkPanel();
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.PuppyTrickPanel);
        ShowPuppyIcon(false);

        StopCoroutine("HighlightSelectedButton");
        StopCoroutine("HidePuppyTricksPanelEnumerator");
        StartCoroutine("HidePuppyTricksPanelEnumerator");
    }

    /// <summary>
    /// Starts the chosen trick for real: fresh animation, bottom-menu reward text and
    /// CountRemaining via SetBonusGameRewardInfo.
    /// </summary>
    private void ExecutePuppyTrickAction()
    {
        //Play celebration music
        SoundManager.Instance.PlayCelebrationMusic();

        PuppyAnimationManager.Instance.StopPuppyAnimation();
        PuppyAnimationManager.Instance.PlayPuppyTricksAnimation(Instance.GetTrickType());
        SetBonusGameRewardInfo();
        AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyStop, null);
    }

    /// <summary>
    /// Checks once per frame until the animation manager has loaded the atlas that belongs to the
    /// selected trick, then stops the puppy animation and sets isTrickAnimationFinished.
    /// </summary>
    private IEnumerator HidePuppyTricksPanelEnumerator()
    {
        //fix hide puppy panel error in releaseVersion, when we jump out of game during playing puppy tricks
        Constants.AnimationDefinition puppyAnimation = Constants.PUPPY_TRICK_ANIMATION_DEFINITION[GetTrickType()];

        while (true)
        {
            if (puppyAnimation.Atlas == PuppyAnimationManager.Instance.mPuppyUIAtlasName)
            {
                PuppyAnimationManager.Instance.StopPuppyAnimation();
                break;
            }
            yield return null;
        }
        StopCoroutine("HidePuppyTricksPanelEnumerator");
        PuppyAnimationManager.Instance.isTrickAnimationFinished = true;
    }

    /// <summary>
    /// Fires when GamePlayer changes trick data, such as after a purchase, so counts, hearts and
    /// the out-of-tricks state follow the new totals.
    /// </summary>
    void OnPuppyDataUpdated()
    {
        RefreshTrickCounts();
        DisplayHealthHearts(HealthHearts, GetCurrentHealthMark());
        ShowGetMorePopUpIfNeeded();
    }

    /// <summary>
    /// Each label reads the count list at its trick's UI position, so that list must have at least
    /// five entries in slot order.
    /// </summary>
    void RefreshTrickCounts()
    {
        List<int> allTricksCount = GamePlayer.Instance.GetAllTricksCount();
        foreach (Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            trickDefinition.trickCount.text = (allTricksCount[trickDefinition.uiPosition]).ToString();
        }
    }

    /// <summary>
    /// Animates only newly gained hearts: going from 2 to 3 hearts restarts the scale tween on
    /// index 2 alone.
    /// </summary>
    void PlayHeartCollectionAnim(int healthMarkBefore)
    {
        for (int i = healthMarkBefore; i < GetCurrentHealthMark(); i++)
        {
            TweenScale tweenScale = HealthHeartsInTricksPanel[i].GetComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.ResetToBeginning();
            HealthHeartsInTricksPanel[i].GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// With a mark of 3 and five hearts, indices 0 to 2 become white and 3 to 4 grey. HealthLabel
    /// is written whichever heart array is passed in.
    /// </summary>
    void DisplayHealthHearts(GameObject[] hearts, int currentHealthMark)
    {
        for (int i = 0; i < currentHealthMark; i++)
        {
            hearts[i].GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }

        for (int i = currentHealthMark; i < hearts.Length; i++)
        {
            hearts[i].GetComponent<UISprite>().color = new Color32(128, 128, 128, 255);
        }
        HealthLabel.text = string.Format("{0}/5", currentHealthMark);
    }

    /// <summary>
    /// First lowers every bound button to the default depth and hides its WhiteBg, so exactly one
    /// button ends up highlighted. Then it raises the chosen one, plays a chime and updates the
    /// reward text.
    /// </summary>
    void HighlightTrickButton(GameObject highlightButton)
    {
        foreach (Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            if (trickDefinition.trickButton != null)
            {
                //Invalidate highlight
                trickDefinition.trickButton.GetComponent<UISprite>().depth = DefaultItemDepth;
                trickDefinition.trickButton.transform.FindChild("WhiteBg").gameObject.SetActive(false);
            }
        }

        //Highlight
        highlightButton.GetComponent<UISprite>().depth = HighLightItemDepth;
        highlightButton.transform.FindChild("WhiteBg").gameObject.SetActive(true);
        highlightButton.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.white;
        SoundManager.Instance.PlayChime();
        DisplayTrickRewardInfo();
    }

    /// <summary>
    /// Blinks the selected button's WhiteBg grey then white every half second. It looks up the
    /// selected trick on each step, so the blink follows selection changes without restarting.
    /// </summary>
    IEnumerator HighlightSelectedButton()
    {
        while (true)
        {
            if (Constants.puppyTrickDictionary[GetTrickType()].trickButton != null)
            {
                Constants.puppyTrickDictionary[GetTrickType()].trickButton.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.grey;
                yield return new WaitForSeconds(0.5f);
                Constants.puppyTrickDictionary[GetTrickType()].trickButton.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.white;
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// Builds "Name - Info for N spins" from the selected trick's reward entry, using the same
    /// reward table that SetBonusGameRewardInfo reads.
    /// </summary>
    void DisplayTrickRewardInfo()
    {
        TrickRewardInfo.transform.localPosition = RewardTextDefaultPosition;
        TrickRewardInfo.text = Constants.PuppyTrickRewards[GetTrickType()].Name + " - " +
            Constants.PuppyTrickRewards[GetTrickType()].Info + string.Format(" for {0} spins", Constants.PuppyTrickRewards[GetTrickType()].SpinCount);
    }

    /// <summary>
    /// Falls back to Jump's slot whenever the stored index is outside the five slots.
    /// </summary>
    void CheckAndFixUIPositionSelected()
    {
        if (UIPositionSelected < 0 || UIPositionSelected > 4)
        {
            UIPositionSelected = Constants.puppyTrickDictionary[Global.TrickType.Jump].uiPosition;
        }
    }

    /// <param name="button">The same reference as assigned in trick definition</param>
    /// <returns></returns>
    int GetUIPositionFromUIButton(GameObject button)
    {
        if (button == null)
        { 
            return Constants.puppyTrickDictionary[Global.TrickType.Jump].uiPosition; 
        }

        foreach(Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            if (trickDefinition.trickButton == button)
            {
                return trickDefinition.uiPosition;
            }
        }
        return Constants.puppyTrickDictionary[Global.TrickType.Jump].uiPosition;
    }

    /// <summary>
    /// Validates the stored index first, then scans every definition without breaking, so with
    /// duplicate positions the last match wins; Jump is returned if nothing matches.
    /// </summary>
    public Global.TrickType GetTrickType()
    {
        Global.TrickType trick = Global.TrickType.Jump;
        CheckAndFixUIPositionSelected();

        foreach(Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            if (trickDefinition.uiPosition == UIPositionSelected)
            {
                trick = trickDefinition.trickType;
            }
        }

        return trick;
    }

    /// <summary>
    /// Same formula as the heal prompt and heal charge: (5 - current hearts) * CostGemsPerHealth.
    /// </summary>
    public int GetHealthGems()
    {
        return (5 - GetCurrentHealthMark()) * CostGemsPerHealth;
    }

    public int GetDaysSinceLastFedOrHealed()
    {
        return (int)(System.DateTime.UtcNow - LocalUserAccount.GetInstance().LastTimePuppyFedOrHealed).TotalDays;
    }

    /// <summary>
    /// Health decays one heart per full day: TotalDays is truncated, so a stored 4 with the last
    /// feed 2.5 days ago gives 4 - 2 = 2, and results below 0 are floored at 0.
    /// </summary>
    public int GetCurrentHealthMark()
    {

        int healthMark = 5;
        long nowUTCinS = Global.GetCurrentUTCTime(); 
        int dayPast = GetDaysSinceLastFedOrHealed();
        healthMark = LocalUserAccount.GetInstance().TotalPuppyHealthMark - dayPast; 
        if (healthMark < 0)
        {
            healthMark = 0;
        }
        return healthMark;
    }

    /// <summary>
    /// Clamps the mark to 0..5 first, so out-of-range values map to Happy or Starving instead of
    /// falling through. Marks 0 and 1 both count as Starving.
    /// </summary>
    public AnimationManager.PuppyHealthState GetPuppyHealthStateFromHealthMark(int healthMark)
    {
        if (healthMark > 5)
        {
            healthMark = 5;
        }

        if (healthMark < 0)
        {
            healthMark = 0;
        }

        switch (healthMark)
        {
            case 0:
            case 1:
                PuppyHealthState = AnimationManager.PuppyHealthState.Starving;
                break;
            case 2:
                PuppyHealthState = AnimationManager.PuppyHealthState.Sad;
                break;
            case 3:
                PuppyHealthState = AnimationManager.PuppyHealthState.VeryHungry;
                break;
            case 4:
                PuppyHealthState = AnimationManager.PuppyHealthState.Hungry;
                break;
            case 5:
            default:
                PuppyHealthState = AnimationManager.PuppyHealthState.Happy;
                break;
        }
        return PuppyHealthState;
    }

    public AnimationManager.PuppyHealthState GetPuppyHealthState()
    {
        return GetPuppyHealthStateFromHealthMark(GetCurrentHealthMark());
    }


    /// <summary>
    /// Clamps to 0..4, so the arrow handlers may step past an edge without harm. It then refreshes
    /// arrows and highlight, logs the dialog event, re-checks trick stock and previews the trick's
    /// animation.
    /// </summary>
    private void SelectTrick(int index)
    {
        index = index > 4 ? 4 : index;
        index = index < 0 ? 0 : index;
        UIPositionSelected = index;

        SetLeftRightArrowsStatus();
        HighlightTrickButton(Constants.puppyTrickDictionary[GetTrickType()].trickButton);

        GAEventHelper.CreateGAEvent(GAEvent.GetTrick.GetTrick_DialogShown, GetTrickType().ToString());
        ShowGetMorePopUpIfNeeded();

        PuppyAnimationManager.Instance.PlayPuppyTricksAnimationInPreView(GetTrickType());
    }

    /// <summary>
    /// Both arrows are enabled first, and then at most one is disabled: the right one at slot 4 or
    /// the left one at slot 0.
    /// </summary>
    private void SetLeftRightArrowsStatus()
    {
        LeftSelectionArrow.GetComponent<BoxCollider>().enabled = true;
        LeftSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        RightSelectionArrow.GetComponent<BoxCollider>().enabled = true;
        RightSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;

        if (UIPositionSelected == 4)
        {
            RightSelectionArrow.GetComponent<BoxCollider>().enabled = false;
            RightSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
        }
        else if (UIPositionSelected == 0)
        {
            LeftSelectionArrow.GetComponent<BoxCollider>().enabled = false;
            LeftSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
        }


    }

    /// <summary>
    /// With tricks in stock, Go is enabled and any reminder or confirm dialog is hidden. Otherwise
    /// Go is disabled and the reminder is filled with the gem price, trick sprites and the purchase
    /// pack found by GetPurchaseItemID.
    /// </summary>
    private void ShowGetMorePopUpIfNeeded()
    {
        if (GamePlayer.Instance.GetAllTricksCount()[(int)GetTrickType()] > 0)
        {
            GoBtn.GetComponent<BoxCollider>().enabled = true;
            GoBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            ShowPuppyBubbleForPanel();
            NotEnoughTrickRemind.SetActive(false);
            PuppyTricksPanel.transform.FindChild("ConfirmDialog").gameObject.SetActive(false);
        }
        else
        {
            //Player has not enough puppy tricks
            GoBtn.GetComponent<BoxCollider>().enabled = false;
            GoBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            HidePuppyBubbleForPanel();
            NotEnoughTrickRemind.SetActive(true);

            // This call sets trickPositionInDBArray, but the GetPurchaseItemID call below also
            // runs GemsForExchangeTrick and can overwrite it with its own match.
            gemsForExchangeTrickPack1 = GemsForExchangeTrick(1);

            NotEnoughTrickRemind.transform.FindChild("GetWay").transform.FindChild("GetByGems").transform.FindChild("GetByGemsBtn").transform.FindChild("GemsNum").gameObject.GetComponent<UILabel>().text = gemsForExchangeTrickPack1.ToString();
            NotEnoughTrickRemind.transform.FindChild("GetWay").transform.FindChild("GetByGems").transform.FindChild("SelectedTrick").GetComponent<UISprite>().spriteName = GetSpriteNameByTrickType(GetTrickType());
            NotEnoughTrickRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("SelectedTrick").GetComponent<UISprite>().spriteName = GetSpriteNameByTrickType(GetTrickType());

            string purchaseItemId = GetPurchaseItemID();
            // The gems option is clickable only when the player can afford it; the handler for
            // GetByGemsBtn does not check again.
            if (GamePlayer.Instance.GetTotalCurrentGems() >= gemsForExchangeTrickPack1)
            {
                GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.TrickNotEnough.ToString();
                GAEventHelper.CreateGAEvent(GAEvent.GetTrick.GetTrick_GemsEnough, GAEventHelper.PurchaseEntryPoint_Type);

                GetByGemsBtn.GetComponent<BoxCollider>().enabled = true;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            }
            else
            {
                GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.TrickNotEnough.ToString();
                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase1_DialogShown, GAEventHelper.PurchaseEntryPoint_Type);

                GetByGemsBtn.GetComponent<BoxCollider>().enabled = false;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            }

            mCanceBonusBtn = NotEnoughTrickRemind.transform.FindChild("CancelBonusBtn").gameObject;
            // Plain assignment replaces any earlier handler, so calling this branch repeatedly
            // never stacks duplicate click handlers.
            UIEventListener.Get(mCanceBonusBtn).onClick = ClickHandler;

            mConfirmDialog = PuppyTricksPanel.transform.FindChild("ConfirmDialog").gameObject;
            mConfirmDialog.SetActive(false);
            mConfirmYesBtn = mConfirmDialog.transform.FindChild("YesBtn").gameObject;
            UIEventListener.Get(mConfirmYesBtn).onClick = ClickHandler;

            mConfirmGobackBtn = mConfirmDialog.transform.FindChild("GoBackBtn").gameObject;
            UIEventListener.Get(mConfirmGobackBtn).onClick = ClickHandler;
        }
    }

    /// <summary>
    /// Re-checks affordability against the cached price, for when the gem balance changes while the
    /// reminder is open; nothing happens while it is hidden.
    /// </summary>
    public void RefreshOutOfTricksPopupData()
    {
        //refresh
        if (NotEnoughTrickRemind.activeSelf)
        {
            if (GamePlayer.Instance.GetTotalCurrentGems() >= gemsForExchangeTrickPack1)
            {
                GetByGemsBtn.GetComponent<BoxCollider>().enabled = true;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            }
            else
            {
                GetByGemsBtn.GetComponent<BoxCollider>().enabled = false;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            }
        }
    }

    private string GetSpriteNameByTrickType(Global.TrickType trickType)
    {
        string spriteName = string.Empty;
        switch (trickType)
        {
            case Global.TrickType.Jump:
                spriteName = "Trick_Jump";
                break;
            case Global.TrickType.CatchTreat:
                spriteName = "Trick_CatchTreat";
                break;
            case Global.TrickType.CatchBall:
                spriteName = "Trick_CatchBall";
                break;
            case Global.TrickType.ChaseTail:
                spriteName = "Trick_ChaseTail";
                break;
            case Global.TrickType.ShakeHand:
                spriteName = "Trick_Shake";
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// Get required gems for trick
    /// </summary>
    /// <returns></returns>
    private int GemsForExchangeTrick(int packNum)
    {
        int gems = 0;
        foreach (Constants.ExchangeProperty ep in Constants.ExchangeProperties.Values)
        {
            if (ep.PackageNum == packNum)
            {
                if (ep.ProductName.Equals(Constants.PuppyTrickRewards[Instance.GetTrickType()].Name))
                {
                    gems = ep.BasePrice * Global.GetPriceMultiple ();
                    trickPositionInDBArray = ep.PositionInDBArray;
                    break;
                }
            }
        }
        return gems;
    }

    /// <summary>
    /// Single click handler for every registered button, dispatched by comparing the clicked object
    /// against the known references.
    /// </summary>
    private void ClickHandler(GameObject button)
    {
        // Forfeit goes through a confirm step: the reminder is swapped for the confirm dialog, and
        // Go Back swaps them back.
        if (button == mCanceBonusBtn)
        {
            NotEnoughTrickRemind.SetActive(false);
            mConfirmDialog.SetActive(true);
        }
        else if (button == mConfirmYesBtn)
        {
            GAEventHelper.CreateGAEvent(GAEvent.GetTrick.GetTrick_ForfeitClicked, GetTrickType().ToString());
            // Forfeiting ends the trick mode before closing the panel, so the waiting
            // StartPuppyTrickMode resumes with the power already cleared.
            StopPuppyTrickMode();
            ClosePuppyTricksPanel();
        }
        else if (button == mConfirmGobackBtn)
        {
            mConfirmDialog.SetActive(false);
            NotEnoughTrickRemind.SetActive(true);
        }
        else if (button == LeftSelectionArrow)
        {
            //selection arrow move left
            UIPositionSelected--;
            SelectTrick(UIPositionSelected);
        }
        else if (button == RightSelectionArrow)
        {
            //selection arrow move right
            UIPositionSelected++;
            SelectTrick(UIPositionSelected);
        }
        else if (button == JumpButton || button == CatchTreatButton || button == CatchBallButton || button == ChaseTailButton || button == ShakeHandButton)
        {
            UIPositionSelected = GetUIPositionFromUIButton(button);
            SelectTrick(UIPositionSelected);
        }
        else if (button == FeedBtn)
        {
            ProcessFeedButton();
        }
        else if (button == HealBtn)
        {
            ProcessHealButton();
        }
        else if (button == DialogOKBtn)
        {
            HidePuppyBubbleForPanel();
            ClickDialogOKBtn();
            // ClickDialogOKBtn leaves the prompt open when gems are short for a heal, so controls
            // are re-enabled only if the prompt actually closed.
            if (!PromptDialogPanel.activeSelf)
            {
                SetPanelControlEnable(true);
            }
        }
        else if (button == DialogNotNowBtn)
        {
            CloseFeedOrHealPopupWindow();
        }
        else if (button == GoBtn)
        {
            ProcessGoButton();
        }
        else if (button == GetByPurchaseBtn)
        {
            string IAPItemId = GetPurchaseItemID();
            // Before and after IDs are set to the same item, so this purchase path applies no
            // discount.
            PayHelper.IAPItemIDBeforeDiscount = IAPItemId;
            PayHelper.IAPItemIDAfterDiscount = IAPItemId;
            PayHelper.IAPItemUse = IAPItemUse.Use_GetPuppyTrick;
            GAEventHelper.PurchaseItem_ID = IAPItemId;

            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseEntryPoint_Type);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseItem_ID);

            // The reminder hides only when credits were actually bought; new trick data then
            // arrives through OnPuppyDataUpdated.
            PayHelper.Pay(IAPItemId, (int boughtCredits) =>
            {
                if (boughtCredits > 0)
                {
                    NotEnoughTrickRemind.SetActive(false);
                }
            });
        }else if(button == GetByGemsBtn){
            GAEventHelper.CreateGAEvent(GAEvent.GetTrick.GetTrick_TradeClicked, GetTrickType().ToString());

            // Spends the cached pack price and credits one trick at trickPositionInDBArray, both
            // values left by the last ShowGetMorePopUpIfNeeded.
            GamePlayer.Instance.CostGems(gemsForExchangeTrickPack1);
            GamePlayer.Instance.BuyTrickToAccount(trickPositionInDBArray, 1);
            NotEnoughTrickRemind.SetActive(false);
        }
    }

    /// <summary>
    /// Walks the gem packs in the dictionary's enumeration order and picks the first whose regular
    /// count plus bonus exceeds the trick price. For example, 30 + 5 = 35 gems against a price of
    /// 20 leaves 15, which is shown with that pack's price label. If no pack qualifies, no ID is
    /// chosen and the UI is left unchanged.
    /// </summary>
    private string GetPurchaseItemID()
    {
        string iapItemID = string.Empty;
        foreach (string key in Constants.IAP_GEMS_PACK_LIST.Keys)
        {
            Constants.IAP_Item_Properties itemProperty = Constants.IAP_ItemDefinition[key];
            int gemsSum = itemProperty.regularCount + itemProperty.regularBonus;
            int gemsNumForGetTricks = GemsForExchangeTrick(Global.ExchangeTrickOrWeaponPack);
            int gemsLeft = gemsSum - gemsNumForGetTricks;
            if (gemsLeft > 0)
            {
                iapItemID = key;
                UpdatePurchaseUI(gemsLeft, Constants.IAP_GEMS_PACK_LIST[key]);
                break;
            }

        }
        return iapItemID;
    }

    private void UpdatePurchaseUI(int leftGems, string buttonPrice)
    {
        NotEnoughTrickRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("LeftGems").transform.FindChild("GemsNum").gameObject.GetComponent<UILabel>().text = leftGems.ToString();
        NotEnoughTrickRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("GetByPurchaseBtn").transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = buttonPrice.ToString();
    }

    /// <summary>
    /// Spends one trick of the selected type, logs the trick type only when it differs from the
    /// previous run, closes the panel, then starts the trick and blocks bet changes. It does
    /// nothing when the count is zero.
    /// </summary>
    private void ProcessGoButton()
    {
        //check health first
        if (GamePlayer.Instance.GetAllTricksCount()[(int)GetTrickType()] > 0)
        {
            GamePlayer.Instance.CostTrickNum((int)GetTrickType(), 1);
            if (Global.PreviousTrickType != GetTrickType())
            {
                GAEventHelper.CreateGAEvent(GAEvent.Puppy.PuppyTrickType, "HP"+GetCurrentHealthMark(), GetTrickType());
                Global.PreviousTrickType = GetTrickType();
            }
            //Play Trick Animation in preview
            PuppyAnimationManager.Instance.PlayPuppyTricksAnimationInPreView(GetTrickType());
            ClosePuppyTricksPanel();

            ExecutePuppyTrickAction();

            DownMenu.Instance.DisableBetButtonClickEvent();
        }
    }

    private void ProcessHealButton()
    {
        // Full health is taken to be one heart per element of the panel's heart array.
        if (GetCurrentHealthMark() == HealthHeartsInTricksPanel.Length)
        {
            string UIMessage = string.Empty;
            ShowFeedOrHealPopupWindow("Your puppy is fully healthy and don't need to be healed.", PuppyTrickFeedOrHealTypeEnum.Heal_Not);
        }
        else
        {
            // Example: 3 hearts gives (5 - 3) * 1 = 2 and the text "Heal Your Puppy For 2 Gems?";
            // with 4 hearts the singular "Gem" is used.
            int healthGems = (5 - GetCurrentHealthMark()) * CostGemsPerHealth;
            string UIMessage = string.Format("Heal Your Puppy For {0} {1}?\nThis Fully Restores Puppy's Health.", healthGems, healthGems > 1 ? "Gems" : "Gem");
            ShowFeedOrHealPopupWindow(UIMessage, PuppyTrickFeedOrHealTypeEnum.Heal);
        }
    }

    private void ProcessFeedButton()
    {
        // Zero whole days since the last feed or heal means less than 24 hours have passed, so
        // feeding is refused whatever the current hearts are.
        if (GetDaysSinceLastFedOrHealed() == 0)
        {
            ShowFeedOrHealPopupWindow("It seems that your puppy has been fed within the last 24 hours. Come back when he's hungry.", PuppyTrickFeedOrHealTypeEnum.Feed_Not);
        }
        else
        {
            //mark = 5. not feed
            if (GetCurrentHealthMark() < HealthHeartsInTricksPanel.Length)
            {
                ShowFeedOrHealPopupWindow("Feed your puppy now?\nThis will restore 1/5 of Puppy's Health.", PuppyTrickFeedOrHealTypeEnum.Feed);
            }
            else if (GetCurrentHealthMark() == HealthHeartsInTricksPanel.Length)
            {
                ShowFeedOrHealPopupWindow("Your puppy has a full stomach right now. Come back to feed him when he is hungry. (He needs to be fed once per day.)", PuppyTrickFeedOrHealTypeEnum.Feed_Not);
            }
        }
    }

    /// <summary>
    /// Locks or unlocks the panel while the feed or heal prompt is open. The arrows only get their
    /// colliders toggled, and every trick definition must already have its button bound.
    /// </summary>
    private void SetPanelControlEnable(bool value)
    {
        foreach (Constants.PuppyTrickDefinition trickDefinition in Constants.puppyTrickDictionary.Values)
        {
            trickDefinition.trickButton.GetComponent<BoxCollider>().enabled = value;
        }

        HealBtn.GetComponent<BoxCollider>().enabled = value;
        HealBtn.GetComponent<UIButton>().state = value ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

        FeedBtn.GetComponent<BoxCollider>().enabled = value;
        FeedBtn.GetComponent<UIButton>().state = value ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

        GoBtn.GetComponent<BoxCollider>().enabled = value;
        GoBtn.GetComponent<UIButton>().state = value ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

        LeftSelectionArrow.GetComponent<BoxCollider>().enabled = value;
        RightSelectionArrow.GetComponent<BoxCollider>().enabled = value;
    }

    /// <summary>
    /// Rebases the stored mark on the decayed value, because decay is computed from the last feed
    /// time. Example: a stored 5 last fed 3 days ago reads as 2, and feeding stores 2 + 1 = 3 with
    /// the time reset to now. The result is capped at 5 and synced, then the new hearts are
    /// animated.
    /// </summary>
    private void IncreaseHealthMark(int increasedMark)
    {

        // Read before the update, so PlayHeartCollectionAnim knows which hearts are new.
        int healthMarkBefore = GetCurrentHealthMark();
        LocalUserAccount.GetInstance().TotalPuppyHealthMark = GetCurrentHealthMark() + increasedMark;
        if (LocalUserAccount.GetInstance().TotalPuppyHealthMark > 5)
        {
            LocalUserAccount.GetInstance().TotalPuppyHealthMark = 5;
        }

        LocalUserAccount.GetInstance().LastTimePuppyFedOrHealed = System.DateTime.UtcNow;

        LocalUserAccount.GetInstance().SyncLocalUserAccount();
        PlayHeartCollectionAnim(healthMarkBefore);
    }

    /// <summary>
    /// The mask is lifted while the feed animation plays and restored afterwards; health rises only
    /// after the animation finishes.
    /// </summary>
    private IEnumerator FeedPuppyEvent()
    {
        PuppyMask.SetActive(false);
        yield return StartCoroutine(PuppyAnimationManager.Instance.PlayPuppyFeedAnimationEnumerator());
        PuppyMask.SetActive(true);
        IncreaseHealthMark(1);
        ShowPuppyBubbleForPanel();
        PuppyAnimationManager.Instance.PlayPuppyTricksAnimationInPreView(GetTrickType());
        StopCoroutine("FeedPuppyEvent");
    }

    /// <summary>
    /// Acts on the type stored by ShowFeedOrHealPopupWindow. Feed starts the feed coroutine by name
    /// so it can be stopped and restarted. Heal charges (5 - hearts) gems and raises health by the
    /// same amount to reach exactly 5, e.g. 3 hearts costs 2 gems and adds 2. With too few gems it
    /// opens the gem shop and leaves the prompt open.
    /// </summary>
    public void ClickDialogOKBtn()
    {
        if (FeedOrHealPopUpType == PuppyTrickFeedOrHealTypeEnum.Feed)
        {
            GAEventHelper.CreateGAEvent(GAEvent.Puppy.FeedPuppy, "HP" + GetCurrentHealthMark(), "DailyFeed");
            StopCoroutine("FeedPuppyEvent");
            StartCoroutine("FeedPuppyEvent");
            CloseFeedOrHealPopupWindow();
        }
        else if (FeedOrHealPopUpType == PuppyTrickFeedOrHealTypeEnum.Heal)
        {
            int cost = (5 - GetCurrentHealthMark()) * CostGemsPerHealth;
            if (GamePlayer.Instance.GetTotalCurrentGems() >= cost)
            {
                GAEventHelper.CreateGAEvent(GAEvent.Puppy.FeedPuppy, "HP" + GetCurrentHealthMark(), "HealByGems");
                GamePlayer.Instance.CostGems(cost);
                IncreaseHealthMark(5 - GetCurrentHealthMark());
                ShowPuppyBubbleForPanel();
                CloseFeedOrHealPopupWindow();
            }
            else
            {
                PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseFirstLevelItem.BuyGems, GAEventHelper.IAPEntryPoint.GemsNotEnough, PurchaseManager.PurchaseSecondLevelItem.Weapon);
            }
        }
        else
        {
            CloseFeedOrHealPopupWindow();
        }
    }

    /// <summary>
    /// Stores the type for ClickDialogOKBtn and registers a generic popup with the manager. The
    /// _Not types hide Not Now and centre OK at x 0; the others move OK left to -132 beside Not
    /// Now. Panel controls stay disabled until the prompt closes.
    /// </summary>
    public void ShowFeedOrHealPopupWindow(string promptInfo, PuppyTrickFeedOrHealTypeEnum type)
    {
        PromptDialogPanel.SetActive(true);
        PromptInfo.text = promptInfo;
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        FeedOrHealPopUpType = type;

        if (type == PuppyTrickFeedOrHealTypeEnum.Feed_Not ||
            type == PuppyTrickFeedOrHealTypeEnum.Heal_Not)
        {
            DialogNotNowBtn.SetActive(false);
            DialogOKBtn.transform.localPosition = new Vector3(0, -75);
        }
        else
        {
            DialogNotNowBtn.SetActive(true);
            DialogOKBtn.transform.localPosition = new Vector3(-132, -75);
        }

        SetPanelControlEnable(false);
    }

    /// <summary>
    /// Mirror of ShowFeedOrHealPopupWindow: hides the prompt, restores panel controls and releases
    /// the generic popup entry.
    /// </summary>
    public void CloseFeedOrHealPopupWindow()
    {
        PromptDialogPanel.SetActive(false);
        SetPanelControlEnable(true);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);

    }

    /// <summary>
    /// Binds the fixed inspector buttons to ClickHandler; the reminder and confirm-dialog buttons
    /// are bound later, when that UI is shown.
    /// </summary>
    private void RegistListener()
    {
        UIEventListener.Get(LeftSelectionArrow).onClick = ClickHandler;
        UIEventListener.Get(RightSelectionArrow).onClick = ClickHandler;
        UIEventListener.Get(JumpButton).onClick = ClickHandler;
        UIEventListener.Get(CatchBallButton).onClick = ClickHandler;
        UIEventListener.Get(CatchTreatButton).onClick = ClickHandler;
        UIEventListener.Get(ChaseTailButton).onClick = ClickHandler;
        UIEventListener.Get(ShakeHandButton).onClick = ClickHandler;
        UIEventListener.Get(FeedBtn).onClick = ClickHandler;
        UIEventListener.Get(HealBtn).onClick = ClickHandler;
        UIEventListener.Get(DialogOKBtn).onClick = ClickHandler;
        UIEventListener.Get(DialogNotNowBtn).onClick = ClickHandler;
        UIEventListener.Get(GoBtn).onClick = ClickHandler;
        UIEventListener.Get(GetByGemsBtn).onClick = ClickHandler;
        UIEventListener.Get(GetByPurchaseBtn).onClick = ClickHandler;
    }

    public void OnDestroy()
    {
        // Clears the static callback so GamePlayer does not call back into a destroyed component.
        GamePlayer.OnPuppyTrickDataUpdated = null;
        CancelInvoke("CheckAndUpdateHealthMark");
    }
}
