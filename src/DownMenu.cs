/*
 * Runs the bottom control bar of a slot screen: the spin, auto-spin list, stop, bet down/up and
 * pay-table buttons, the free-spin indicators and the win/message label. Start routes every
 * button's click to ClickHandler and saves the win label's default look. It then loads bet steps
 * and auto-spin options from the current level and reloads them on each level-up event. Other code
 * brackets spins with SetControlsDisabled and SetControlsEnabled, which branch on the auto-spin
 * and free-spin managers' state. currentBetIndex selects from betNum, SelectedBetNum and
 * Global.LatestBet mirror it, and spin clicks do nothing until Init supplies the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class DownMenu : MonoBehaviour {
    /// <summary>
    /// Array copy of the level's bet range, indexed by currentBetIndex; Reset reads betNum[0], so
    /// an empty range throws there.
    /// </summary>
    private int[] betNum;
    /// <summary>
    /// Spin counts offered in the auto list; ClickHandler maps AutoButtons[i] to autoOptionList[i],
    /// so each clicked index must exist here.
    /// </summary>
    private List<int> autoOptionList;
    /// <summary>
    /// How many of the first auto options SetAutoBtns makes white and clickable; the rest stay gray
    /// with colliders off.
    /// </summary>
    private int activeAutoAmount;
    private List<int> betRangeList;
    /// <summary>
    /// Held within 0 to betNum.Length - 1 by the clamps in ClickHandler and by Reset.
    /// </summary>
    private int currentBetIndex;

    public GameObject myAutoBtn, myStopAutoBtn,
                      mySpinBtn, myFreeSpinBtn;

    public UILabel myBetTxt;
    public GameObject myReduceBetBtn, myRaiseBetBtn,
                      myHigherBetInfo, payTableBtn, BonusGameRewardInfo;

    public UILabel myTottalBetTxt, myWinTxt;

    public UILabel myMonetizationMsg;

    public UILabel myAutoSpinCountTxt;
    public GameObject autoSpinPanel;
    public GameObject autoAnimCheckBox;

    public GameObject freeSpinPanel;
    public GameObject freeAnimCheckBox;

    Color myWinTxtDefaultColor, myWinTxtEffectColor;
    Vector2 myWinTxtEffectDistance;
    Vector3 myWinTxtDefaultPosition;

    /// <summary>
    /// Multiplier for the total-bet label, e.g. a bet of 200 shows a total of 6000.
    /// </summary>
    private int lineNum = 30;

    /// <summary>
    /// Set for one second by UpdateWinMsgWithScaleAnimation; while it is true, both win-message
    /// methods ignore new text.
    /// </summary>
    public bool isWinMessageLocked;
    /// <summary>
    /// Mirrors whether AutoBtnBackground is shown; only SetAutoSpinListVisible writes it, and the
    /// auto button toggles the list based on it.
    /// </summary>
    private bool autoListDisappeared = true; 
    /// <summary>
    /// Supplied by Init and always invoked with false; spin clicks are ignored while it is null.
    /// </summary>
    private Action<bool> spinBtnClick;
    static public int SelectedBetNum = 1;

    public static DownMenu Instance;

    public GameObject payTableWindow, payTableMask, payTableCloseBtn;

    public GameObject AutoBtnBackground;

    public GameObject[] AutoButtons;

	void Awake ()
    {
         // The latest instance to wake replaces any earlier one; SetFreeSpinControlsEnabled
         // reaches its fields through Instance.
         Instance = this;
	}

    void Start()
    {
        RegistListner();

        // Captured before any method recolors or moves the label, so UpdateWinMsg can restore
        // exactly this look and ShowMessageByScroll can reuse the position.
        myWinTxtDefaultColor = myWinTxt.color;
        myWinTxtEffectColor = myWinTxt.effectColor;
        myWinTxtEffectDistance = myWinTxt.effectDistance;
        myWinTxtDefaultPosition = myWinTxt.transform.localPosition;

        // Applies the current level once right away, then subscribes for later level-ups;
        // OnDestroy removes the subscription.
        OnLevelUpEvent(LevelUpManager.GetCurrentLevelProperties());
        LevelUpManager.OnLevelUpEvent += OnLevelUpEvent;
    }

    /// <summary>
    /// Rebuilds the auto buttons first, then the bet array, and only then calls Reset, because
    /// Reset reads betNum.
    /// </summary>
    void OnLevelUpEvent(LevelProperties grade)
    {
        betRangeList = grade.BetRangeList;
        autoOptionList = grade.AutoOptionList;
        activeAutoAmount = grade.ActiveAutoAmount;
        SetAutoBtns();

        betNum = new int[betRangeList.Count];
        for (int i = 0; i < betRangeList.Count; i++)
        {
            betNum[i] = betRangeList[i];
        }

        // Re-picks the bet index against the new range using Global.LatestBet, so a level-up keeps
        // the closest bet not above the last one.
        Reset();
    }

    public void Init(Action<bool> spinBtnClick)
    {
        this.spinBtnClick = spinBtnClick;
    }

    /// <summary>
    /// During auto-spin the auto button is disabled, and both the panel and the stop button hide
    /// once the last auto spin is reached; outside auto-spin the stop button is hidden and
    /// disabled.
    /// </summary>
    public void SetAutoSpinControlsEnabled(bool bSpinStart)
    {
        if (AutoSpinManager.Instance.IsInAutoSpin())
        {
            autoSpinPanel.SetActive(!AutoSpinManager.Instance.IsLastAutoSpin());

            EnableAutoSpinButton(false);

            SetStopAutoBtnVisible(!AutoSpinManager.Instance.IsLastAutoSpin());
            SetStopAutoBtnEnabled(!FreeSpinManager.Instance.IsInFreeSpin());   // 当同时进行免费和自动时，STOP按钮不可按
        }
        else
        {
            autoSpinPanel.SetActive(false);

            EnableAutoSpinButton(true);

            SetStopAutoBtnVisible(false);
            SetStopAutoBtnEnabled(false);
        }
    }

    /// <summary>
    /// During free spins the free-spin button shows and the total-bet label hides, and the panel
    /// hides on the last free spin; outside free spins all three revert.
    /// </summary>
    public void SetFreeSpinControlsEnabled(bool bSpinStart)
    {
        if (FreeSpinManager.Instance.IsInFreeSpin())
        {
            Instance.freeSpinPanel.SetActive(!FreeSpinManager.Instance.IsLastFreeSpin());

            Instance.SetFreeSpinBtnVisible(true);
            Instance.myTottalBetTxt.gameObject.SetActive(false);
        }
        else
        {
            Instance.freeSpinPanel.SetActive(false);

            Instance.SetFreeSpinBtnVisible(false);
            Instance.myTottalBetTxt.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each control is dimmed through its UIButton state and also has its BoxCollider switched off,
    /// which is what actually blocks clicks.
    /// </summary>
    public void SetRegularControlsDisabled()
    {
        // spin button
        mySpinBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        mySpinBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        // auto button
        EnableAutoSpinButton(false);

        // bet
        myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        // paytable
        payTableBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        payTableBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Flashes the raise-bet sprite gray then white three times at 0.3 s per half, about 1.8 s in
    /// all, ending white.
    /// </summary>
    IEnumerator FlashRaiseBetBtn()
    {
        int i = 0;
        while (i < 3)
        {
            myRaiseBetBtn.GetComponent<UISprite>().color = Color.gray;
            yield return new WaitForSeconds(0.3f);
            myRaiseBetBtn.GetComponent<UISprite>().color = Color.white;
            yield return new WaitForSeconds(0.3f);
            i++;
        }

        StopCoroutine("FlashRaiseBetBtn");
    }

    /// <summary>
    /// Bet buttons are enabled only where a step exists, so at index 0 the reduce button keeps
    /// whatever disabled state it already had; with a power flag active, both bet buttons are
    /// locked instead.
    /// </summary>
    public void SetRegularControlsEnabled()
    {
        // spin button
        mySpinBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        mySpinBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        // auto button
        EnableAutoSpinButton(true);

        // bet
        if (Global.isStrikeBackPowerActive || Global.isPuppyTrickPowerActive)
        {
            DisableBetButtonClickEvent();
        }
        else
        {
            if (currentBetIndex > 0)
            {
                myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            }

            if (currentBetIndex < betNum.Length - 1)
            {
                myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
                // Stopping before starting makes repeated calls restart the flash rather than run
                // two flashes at once.
                StopCoroutine("FlashRaiseBetBtn");
                StartCoroutine("FlashRaiseBetBtn");
            }
        }

        // paytable
        payTableBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        payTableBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Disables mode-specific controls first, then always disables the regular ones too.
    /// </summary>
    public void SetControlsDisabled()
    {
        if (AutoSpinManager.Instance.IsInAutoSpin())
        {
            SetAutoSpinControlsEnabled(false);
        }

        if (FreeSpinManager.Instance.IsInFreeSpin())
        {
            SetFreeSpinControlsEnabled(false);
        }

        SetRegularControlsDisabled();
    }

    public void SetControlsEnabled()
    {
        if (AutoSpinManager.Instance.IsInAutoSpin())
        {
            SetAutoSpinControlsEnabled(true);
        }

        if (FreeSpinManager.Instance.IsInFreeSpin())
        {
            SetFreeSpinControlsEnabled(true);
        }

        // Regular controls, including the bet buttons, come back only when neither auto-spin nor
        // free spin is running, so the bet stays fixed during those modes.
        if (!AutoSpinManager.Instance.IsInAutoSpin() && !FreeSpinManager.Instance.IsInFreeSpin())
        {
            SetRegularControlsEnabled();
        }
    }

    public void SetStopAutoBtnEnabled(bool enabled)
    {
        if (enabled)
        {
            myStopAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            myStopAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            myStopAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            myStopAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void SetStopAutoBtnVisible(bool visible)
    {
        myStopAutoBtn.SetActive(visible);
    }

    public void UpdateAutoSpinCount(int autoCount)
    {
        myAutoSpinCountTxt.text = autoCount.ToString();
    }

    /// <summary>
    /// The only place AutoBtnBackground is toggled, keeping autoListDisappeared in step with it.
    /// </summary>
    public void SetAutoSpinListVisible(bool visible)
    {
        AutoBtnBackground.SetActive(visible);

        if (visible)
            autoListDisappeared = false;
        else
            autoListDisappeared = true;
    }

    /// <summary>
    /// Lays out buttons right to left: the last keeps its position and each earlier one sits left
    /// of its neighbour by that neighbour's label width plus 20. For example, with the neighbour at
    /// x = 300 and width 40, the earlier button goes to x = 240. AutoButtons must be at least as
    /// long as autoOptionList, and activeAutoAmount must not exceed its count.
    /// </summary>
    void SetAutoBtns()
    {
        int xStep = 20;
        for (int i = autoOptionList.Count - 1; i >= 0; --i)
        {
            AutoButtons[i].GetComponent<UILabel>().text = autoOptionList[i].ToString();
            AutoButtons[i].GetComponent<UILabel>().color = new Color32(154, 154, 154, 255);
            AutoButtons[i].GetComponent<BoxCollider>().enabled = false;
            // The widget size is copied from the label before the next iteration reads this
            // button's width for spacing.
            AutoButtons[i].GetComponent<UIWidget>().width = AutoButtons[i].GetComponent<UILabel>().width;
            AutoButtons[i].GetComponent<UIWidget>().height = AutoButtons[i].GetComponent<UILabel>().height;

            if (i < autoOptionList.Count - 1)
                AutoButtons[i].transform.localPosition = AutoButtons[i + 1].transform.localPosition - new Vector3(AutoButtons[i + 1].GetComponent<UILabel>().width + xStep, 0, 0);
        }

        // Second pass turns only the first activeAutoAmount buttons white and clickable,
        // overriding the gray set above.
        for (int i = 0; i < activeAutoAmount; ++i)
        {
            AutoButtons[i].GetComponent<UILabel>().text = autoOptionList[i].ToString();
            AutoButtons[i].GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            AutoButtons[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// A disabled auto button is tinted half gray and its collider is turned off; enabling restores
    /// white.
    /// </summary>
    void EnableAutoSpinButton(bool bEnabled)
    {
        myAutoBtn.GetComponent<BoxCollider>().enabled = bEnabled;
        if (bEnabled)
        {
            myAutoBtn.GetComponent<UISprite>().color = new Color(1, 1, 1);
        }
        else
        {
            myAutoBtn.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void SetFreeSpinBtnVisible(bool bVisible)
    {
        myFreeSpinBtn.SetActive(bVisible);
    }

    /// <summary>
    /// Takes the limited-time offer path if that flag is set, otherwise shows the run-out reminder;
    /// the analytics event with name, credits and level is sent in both cases.
    /// </summary>
    public void HandleOutOfChips()
    {
        if (LimitedTimeOfferManager.IsOutOfChipsOfferGot)
        {
            LimitedOfferHelper.Instance.GetLimitedTimeOffer(true);
        }
        else
        {
            RunOutChipsManager.Instance.ShowOperationRemindAfterRunOutChips();
        }
        GAEventHelper.CreateGAEvent(GAEvent.Behaviour.OutOfChips, "Name" + LocalUserAccount.GetInstance().username, "CP" + LocalUserAccount.GetInstance().totalcurrentcredits, "Level" + LocalUserAccount.GetInstance().currentlevel);
    }

    public void UpdateBonusGameRewardText(string rewardText)
    {
        if (!BonusGameRewardInfo.activeSelf)
        {
            BonusGameRewardInfo.SetActive(true);
        }
        // Raises the panel's sorting order to 3 while the scale tween plays; the one-shot callback
        // drops it back to 2 when the tween finishes.
        BonusGameRewardInfo.transform.parent.GetComponent<UIPanel>().sortingOrder = 3;
        BonusGameRewardInfo.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(delegate ()
        {
            BonusGameRewardInfo.transform.parent.GetComponent<UIPanel>().sortingOrder = 2;
        }) { oneShot = true });
        BonusGameRewardInfo.GetComponent<TweenScale>().ResetToBeginning();
        BonusGameRewardInfo.GetComponent<TweenScale>().enabled = true;
        BonusGameRewardInfo.GetComponent<UILabel>().text = rewardText;
    }

    /// <summary>
    /// Shows the text in the highlight colors and locks the label for one second, so any
    /// UpdateWinMsg or repeat call in that window is dropped.
    /// </summary>
    public void UpdateWinMsgWithScaleAnimation(string msg)
    {
        if (!isWinMessageLocked)
        {
            isWinMessageLocked = true;
            myWinTxt.GetComponent<TweenScale>().PlayForward();
            // Reset after PlayForward so each call replays the scale tween from its start.
            myWinTxt.GetComponent<TweenScale>().ResetToBeginning();
            myWinTxt.color = new Color32(127, 14, 140, 255);
            myWinTxt.effectColor = new Color32(255, 255, 255, 255);
            myWinTxt.effectDistance = new Vector2(3, 2);
            myWinTxt.text = msg;

            ExecuteTimer.ExecuteAfterSeconds(1, () => { isWinMessageLocked = false; });
        }
    }

    /// <summary>
    /// Hides the scrolling label, stops any scroll, and restores the position, colors, effect and
    /// unit scale saved in Start before setting the text.
    /// </summary>
    public void UpdateWinMsg(string msg)
    {
        if (!isWinMessageLocked)
        {
            myMonetizationMsg.gameObject.SetActive(false);

            myWinTxt.gameObject.SetActive(true);

            StopCoroutine("LeftScrollMessage");
            myWinTxt.transform.localPosition = myWinTxtDefaultPosition;

            myWinTxt.color = myWinTxtDefaultColor;
            myWinTxt.effectColor = myWinTxtEffectColor;
            myWinTxt.effectDistance = myWinTxtEffectDistance;
            myWinTxt.transform.localScale = new Vector3(1, 1, 1);
            myWinTxt.text = msg;
        }
    }

    /// <summary>
    /// Messages up to 600 wide stay at the default position; wider ones start shifted right by
    /// (width + 1090) / 2 and scroll left. For width 800 the offset is 945 and it scrolls 945,
    /// ending back at the default spot. For width 1200 the offset is 1145 and it scrolls 1200,
    /// ending 55 left of it.
    /// </summary>
    public void ShowMessageByScroll(string msg, bool loopPlay = false)
    {
        StopCoroutine("LeftScrollMessage");

        myWinTxt.gameObject.SetActive(false);

        myMonetizationMsg.gameObject.SetActive(true);

        myMonetizationMsg.transform.localPosition = myWinTxtDefaultPosition;
        myMonetizationMsg.color = new Color32(255, 248, 0, 255);
        myMonetizationMsg.text = msg;

        int messageWidth = myMonetizationMsg.width;
        int boardWidth = 1090;
        if (messageWidth > 600)
        {
            myMonetizationMsg.transform.localPosition += new Vector3((messageWidth + boardWidth) / 2, 0, 0);

            if (messageWidth <= boardWidth)
                StartCoroutine("LeftScrollMessage", (messageWidth + boardWidth) / 2);
            else
                StartCoroutine("LeftScrollMessage", messageWidth);
        }
    }

    /// <summary>
    /// Moves 6 units every 0.03 s until the travelled distance is reached, then snaps to exactly
    /// start minus distance. For 945, the 158th step reaches 948, and the snap pulls it back by 3.
    /// </summary>
    IEnumerator LeftScrollMessage(int distance)
    {
        int xStep = 6;
        Vector3 startPosition = myMonetizationMsg.transform.localPosition;

        while (true)
        {
            yield return new WaitForSeconds(.03f);

            myMonetizationMsg.transform.localPosition -= new Vector3(xStep, 0, 0);
            if (startPosition.x - myMonetizationMsg.transform.localPosition.x >= distance)
            {
                myMonetizationMsg.transform.localPosition = startPosition - new Vector3(distance, 0, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the pay table, makes its close button clickable, and tells the popup manager with type
    /// None.
    /// </summary>
    public void ShowPayWindow()
    {
        payTableWindow.gameObject.SetActive(true);

        payTableBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        payTableCloseBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        payTableBtn.GetComponent<UIButton>().state = UIButtonColor.State.Pressed;

        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    /// <summary>
    /// Closes the pay table, returns the pay-table and buy-coin buttons to Normal, and closes the
    /// popup with type None.
    /// </summary>
    public void HidePayWindow()
    {
        payTableWindow.gameObject.SetActive(false);


        payTableBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        payTableBtn.gameObject.GetComponent<UIButton>().enabled = true;

        UpMenu.Instance.myBuyCoin.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    /// <summary>
    /// Shows the higher-bet hint for 2 seconds; the bet handlers stop it before starting, so each
    /// bet change restarts the timer.
    /// </summary>
    IEnumerator ShowHigherBetInfo()
    {
        myHigherBetInfo.SetActive(true);
        yield return new WaitForSeconds(2f);
        myHigherBetInfo.SetActive(false);
    }

    void HideHigherBetInfo()
    {
        StopCoroutine("ShowHigherBetInfo");
        myHigherBetInfo.SetActive(false);
    }

    /// <summary>
    /// Single dispatcher for every registered button. It first closes an open settings window, and
    /// plays the click sound for everything except spin.
    /// </summary>
    void ClickHandler(GameObject button)
    {
        if (UpMenu.Instance.mySettingWindow.activeSelf)
        {
            UpMenu.Instance.mySettingWindow.SetActive(false);
        }

        if (button != mySpinBtn)
        {
            SoundManager.Instance.PlaySound(Sound.NormalClick);
        }

        if (button == AutoButtons[0])
        {
            AutoSpinManager.Instance.StartAutoSpin(autoOptionList[0]);
            SetAutoSpinListVisible(false);
        }
        else if (button == AutoButtons[1])
        {
            AutoSpinManager.Instance.StartAutoSpin(autoOptionList[1]);
            SetAutoSpinListVisible(false);
        }
        else if (button == AutoButtons[2])
        {
            AutoSpinManager.Instance.StartAutoSpin(autoOptionList[2]);
            SetAutoSpinListVisible(false);
        }
        else if (button == AutoButtons[3])
        {
            AutoSpinManager.Instance.StartAutoSpin(autoOptionList[3]);
            SetAutoSpinListVisible(false);
        }
        else if (button == AutoButtons[4])
        {
            AutoSpinManager.Instance.StartAutoSpin(autoOptionList[4]);
            SetAutoSpinListVisible(false);
        }
        else if (button == myAutoBtn)
        {
            // Opening or closing the auto list clears Global.isStopAuto, then toggles the list
            // from its tracked visibility.
            Global.isStopAuto = false;

            // Click auto button to show auto config ui
            if (autoListDisappeared)
            {
                SetAutoSpinListVisible(true);
            }
            else
            {
                SetAutoSpinListVisible(false);
            }
        }
        else if (button == myStopAutoBtn)
        {
            AutoSpinManager.Instance.StopAutoSpin();
        }
        else if (button == autoAnimCheckBox)
        {
            // The turbo toggle responds only during auto-spin or free spin. The sprite name holds
            // its state, and both managers' fast mode is flipped together.
            if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
            {
                if (autoAnimCheckBox.GetComponent<UISprite>().spriteName == "Turbo_Active")
                {
                    autoAnimCheckBox.GetComponent<UISprite>().spriteName = "Turbo_Inactive";
                    AutoSpinManager.isFastMode = false;
                    FreeSpinManager.isFastMode = false;
                }
                else
                {
                    autoAnimCheckBox.GetComponent<UISprite>().spriteName = "Turbo_Active";
                    AutoSpinManager.isFastMode = true;
                    FreeSpinManager.isFastMode = true;
                }
            }
        }
        else if (button == freeAnimCheckBox)
        {
            // State comes from FreeSpinManager; the sprite shows Turbo_Inactive while animations
            // play and Turbo_Active while they are skipped.
            if (!FreeSpinManager.Instance.GetPlayAnimation())
            {
                freeAnimCheckBox.GetComponent<UISprite>().spriteName = "Turbo_Inactive";
                FreeSpinManager.Instance.SetPlayAnimation(true);
            }
            else
            {
                freeAnimCheckBox.GetComponent<UISprite>().spriteName = "Turbo_Active";
                FreeSpinManager.Instance.SetPlayAnimation(false);
            }
        }
        else if (button == mySpinBtn)
        {
            // Closes an open auto list before spinning, and counts the spin only when the callback
            // exists.
            if (!autoListDisappeared)
            {
                SetAutoSpinListVisible(false);
            }

            if (spinBtnClick != null)
            {
                mySpinBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                spinBtnClick(false);
                Global.NormalSpinedCount++;
            }
        }
        else if (button == myReduceBetBtn)
        {
            if (Global.isStrikeBackPowerActive || Global.isPuppyTrickPowerActive)
            {
                DisableBetButtonClickEvent();
            }
            else
            {
                // Stepping down always leaves room above, so the raise button is re-enabled.
                // Reaching index 0, for example from 1, disables reduce and clamps the index.
                StopCoroutine("ShowHigherBetInfo");
                StartCoroutine("ShowHigherBetInfo");

                myRaiseBetBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

                currentBetIndex--;
                if (currentBetIndex <= 0)
                {
                    myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                    myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                    currentBetIndex = 0;
                }
                SelectedBetNum = betNum[currentBetIndex];
                Global.LatestBet = betNum[currentBetIndex];
                UpdateBetUI();
            }
        }
        else if (button == myRaiseBetBtn)
        {
            if (Global.isStrikeBackPowerActive || Global.isPuppyTrickPowerActive)
            {
                DisableBetButtonClickEvent();
            }
            else
            {
                // Stepping up re-enables reduce. Reaching the last index disables raise and
                // clamps, so the index never passes betNum.Length - 1.
                StopCoroutine("ShowHigherBetInfo");
                StartCoroutine("ShowHigherBetInfo");

                myReduceBetBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

                currentBetIndex++;
                if (currentBetIndex >= betNum.Length - 1)
                {
                    myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                    myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                    currentBetIndex = betNum.Length - 1;
                }
                SelectedBetNum = betNum[currentBetIndex];
                Global.LatestBet = betNum[currentBetIndex];
                UpdateBetUI();
            }

        }
        else if (button == payTableBtn)
        {
            ShowPayWindow();
            payTable.Instance.ShowJackpot();
        }
        else if (button == payTableCloseBtn)
        {
            // The close button acts only while its collider is enabled, as ShowPayWindow sets it.
            if (payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled)
            {
                Global.isShowShopWindow = false;
                HidePayWindow();
            }
        }
    }

    /// <summary>
    /// Used while a power flag locks the bet. It cancels the hint and flash coroutines, hides the
    /// hint, and disables both bet buttons.
    /// </summary>
    public void DisableBetButtonClickEvent()
    {
        StopCoroutine("ShowHigherBetInfo");
        myHigherBetInfo.SetActive(false);
        StopCoroutine("FlashRaiseBetBtn");
        myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Picks the last index whose bet is not above Global.LatestBet. With betNum {100, 200, 500}
    /// and LatestBet 300, that is index 1 and bet 200. If every bet exceeds LatestBet, the index
    /// stays 0 and LatestBet is raised to betNum[0].
    /// </summary>
    void Reset()
    {
        myWinTxt.text = "Playing all 30 lines to win big!";

        currentBetIndex = 0;
        SelectedBetNum = betNum[0];

        {
            for (int i = 0; i < betNum.Length; i++)
            {
                if (betNum[i] <= Global.LatestBet)
                {
                    currentBetIndex = i;
                    SelectedBetNum = betNum[i];
                }
            }
            Global.LatestBet = SelectedBetNum;
        }
        UpdateBetUI();

        // Only disables end-of-range buttons; enabling the others is left to
        // SetRegularControlsEnabled.
        if (currentBetIndex == 0)
        {
            myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        if (currentBetIndex == betNum.Length - 1)
        {
            myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Bets of 1000 or more show as thousands with a k, so 1500 becomes "1.5k" and 2000 becomes
    /// "2k". The total is the bet times lineNum, formatted by Global.ConvertToStringK.
    /// </summary>
    private void UpdateBetUI()
    {
        if (SelectedBetNum >= 1000)
        {
            myBetTxt.text = (SelectedBetNum / 1000f).ToString() + "k";
        }
        else
        {
            myBetTxt.text = SelectedBetNum.ToString();
        }

        myTottalBetTxt.text = Global.ConvertToStringK(betNum[currentBetIndex] * lineNum);
    }

    /// <summary>
    /// Assigns onClick, replacing any earlier handler on the same listener. The loop assumes at
    /// least five AutoButtons.
    /// </summary>
    void RegistListner()
    {
        UIEventListener.Get(myAutoBtn).onClick = ClickHandler;
        UIEventListener.Get(myStopAutoBtn).onClick = ClickHandler;

        UIEventListener.Get(mySpinBtn).onClick = ClickHandler;

        UIEventListener.Get(myReduceBetBtn).onClick = ClickHandler;
        UIEventListener.Get(myRaiseBetBtn).onClick = ClickHandler;

        UIEventListener.Get(payTableBtn).onClick = ClickHandler;
        UIEventListener.Get(payTableCloseBtn).onClick = ClickHandler;


        for (int i=0; i < 5; i++)
        {
            UIEventListener.Get(AutoButtons[i]).onClick = ClickHandler;
        }

        UIEventListener.Get(autoAnimCheckBox).onClick = ClickHandler;
        UIEventListener.Get(freeAnimCheckBox).onClick = ClickHandler;
    }

    public void OnDestroy()
    {
        // Unsubscribes so the level-up event no longer calls into a destroyed instance.
        LevelUpManager.OnLevelUpEvent -= OnLevelUpEvent;
    }
}
