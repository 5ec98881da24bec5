/*
 * Drives the strike-back weapon picker: a panel where the player browses five weapons, sees each
 * one's reward and stock, and either spends one to start a strike or buys more with gems or an
 * in-app purchase. Start binds the inspector buttons and count labels into the shared
 * Constants.strikeBackDictionary entries, and selection, counting and highlighting all read those
 * entries afterwards. The static UIPositionSelected is the one selection state; GetStrikeType and
 * GetAnimClip map it back to a weapon. ClickHandler routes every button, and GamePlayer calls back
 * through OnStrikeWeaponDataUpdated whenever weapon stock changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class StrikeBackHelper : MonoBehaviour
{
    public GameObject StrikeBackPanel;                  
    
    public GameObject PanelCloseBtn;
    
    public GameObject LeftSelectionArrow;
    public GameObject RightSelectionArrow;

    public GameObject DuctTapeButton;                   
    public GameObject WhackButton;                      
    public GameObject BigDogButton;                     
    public GameObject KetchupButton;                    
    public GameObject WaterBucketButton;                
    
    public GameObject KingObject;                       

    public UILabel DuctTapeCount;                       
    public UILabel WhackCount;                          
    public UILabel BigDogCount;                         
    public UILabel KetchupCount;                        
    public UILabel WaterbucketCount;                    

    public UILabel StrikeWeaponName;                    
    public UILabel WeaponRewardInfo;                    

    public GameObject StrikeBtn;                        
    public GameObject GetByGemsBtn;                     
    public GameObject GetByPurchaseBtn;                 

    GameObject mCanceBonusBtn;                          
    GameObject mConfirmDialog;                          
    GameObject mConfirmYesBtn;                          
    GameObject mConfirmGobackBtn;                       

	public GameObject ViewRemind;						
	public GameObject NotEnoughWeaponRemind;			

    /// <summary>
    /// Set in Awake so other code and this class's own coroutines can reach the single live helper.
    /// </summary>
    public static StrikeBackHelper Instance;

    /// <summary>
    /// NGUI sprite depths: every weapon button is reset to the default depth and the selected one
    /// is raised to the highlight depth so it draws on top of its neighbours.
    /// </summary>
    const int DefaultItemDepth = 1; 
    const int HighLightItemDepth = 4; 

    /// <summary>
    /// Starts at 11 so the first isOkToLaunchStrike check passes the "&gt; 10" test;
    /// StartStrikeBackMode drops it to 0, which blocks another launch until it rises above 10
    /// again.
    /// </summary>
    public int CountSinceLastStrikeActivated = 11;   

    /// <summary>
    /// Stored by SetStrikeButtonHandler; it is not invoked anywhere in this class.
    /// </summary>
    public System.Action<Constants.BonusGameReward> StrikeButtonClickHandler;

    Vector3 RewardTextDefaultPosition;

    /// <summary>
    /// Set from the chosen reward's SpinCount when a strike is launched, so a reward lasting three
    /// spins stores 3.
    /// </summary>
    public static int CountRemaining;

    /// <summary>
    /// True once a strike is actually launched, and cleared again when the player forfeits from the
    /// confirm dialog.
    /// </summary>
    public static bool isClickStrikeBtn;
   
    void Awake()
    {
        // Instance is assigned before listeners are registered, and every inspector button must
        // already be assigned or UIEventListener.Get has nothing to attach to.
        Instance = this;
        RegistListener();
    }

    void Start()
    {       
        // Assignment rather than +=, so this helper is the only subscriber; OnDestroy clears it
        // again.
        GamePlayer.OnStrikeWeaponDataUpdated = OnStrikeWeaponDataUpdated;

        // Captured once so ShowRewardInfoInPanel can put the reward label back here every time the
        // selection changes.
        RewardTextDefaultPosition = WeaponRewardInfo.transform.localPosition;

        // Must run before the panel is first shown, because RefreshWeaponCounts and
        // HighlightWeaponButton read the strikeButton and weaponCount fields that this fills in.
        InitButtonsInStrikeBackDictionary();
	}

    #region init
    
    private void InitButtonsInStrikeBackDictionary()
    {
        // Writes back through the indexer keyed by weapon.strikeType, which assumes each entry is
        // stored under its own strike type. A type with no case here keeps whatever button and
        // label it already had.
        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            switch (weapon.strikeType)
            {
                case Global.StrikeType.DuctTape:
                    {
                        Constants.strikeBackDictionary[weapon.strikeType].strikeButton = DuctTapeButton;
                        Constants.strikeBackDictionary[weapon.strikeType].weaponCount  = DuctTapeCount;
                    }
                    break;

                case Global.StrikeType.Whack:
                    {
                        Constants.strikeBackDictionary[weapon.strikeType].strikeButton = WhackButton;
                        Constants.strikeBackDictionary[weapon.strikeType].weaponCount = WhackCount;
                    }
                    break;

                case Global.StrikeType.BigDog:
                    {
                        Constants.strikeBackDictionary[weapon.strikeType].strikeButton = BigDogButton;
                        Constants.strikeBackDictionary[weapon.strikeType].weaponCount = BigDogCount;
                    }
                    break;

                case Global.StrikeType.KetchUp:
                    {
                        Constants.strikeBackDictionary[weapon.strikeType].strikeButton = KetchupButton;
                        Constants.strikeBackDictionary[weapon.strikeType].weaponCount = KetchupCount;
                    }
                    break;

                case Global.StrikeType.WaterBucket:
                    {
                        Constants.strikeBackDictionary[weapon.strikeType].strikeButton = WaterBucketButton;
                        Constants.strikeBackDictionary[weapon.strikeType].weaponCount = WaterbucketCount;
                    }
                    break;             

                default:
                    break;
            }
        }
    }

    #endregion

    
    void Update()
    {

    }

    public bool isOkToLaunchStrike()
    {
        // All four conditions must hold: neither the strike-back nor the puppy-trick power is
        // active, more than ten counts have passed since the last strike, and the king is either
        // not animating or idling.
        return !Global.isStrikeBackPowerActive && !Global.isPuppyTrickPowerActive
                && CountSinceLastStrikeActivated > 10 && (AnimationManager.Instance.mAnimationClip == AnimClip.None || AnimationManager.Instance.mAnimationClip == AnimClip.KingPuppyIdle);
    }

    public void StartStrikeBackMode()
    {
        Global.isStrikeBackPowerActive = true;
        // Clears any leftover bonus chips so the new strike starts counting rewards from zero.
        Global.BonusGameRewardChips = 0;
       
        CountSinceLastStrikeActivated = 0;
    }

    public void StopStrikeBackMode()
    {
        Global.isStrikeBackPowerActive = false;
       
        Global.isPlayingKingTimeout = false;
        Global.BonusGameRewardChips = 0;

        // Tears down what an active strike set up: wild wheels are reset, the bottom-menu reward
        // text is hidden and emptied, and the king goes from the preview animation back to idle.
        TableController.Instance.ResetWildWheels();
        DownMenu.Instance.BonusGameRewardInfo.SetActive(false);
        DownMenu.Instance.BonusGameRewardInfo.GetComponent<UILabel>().text = string.Empty;
       
       
        AnimationManager.Instance.StopStrickBackAnimationInPreView();
		AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle);
    }

   
    public void StrikeBack_InitReward(Constants.BonusGameReward interactionReward)
    {
        switch (interactionReward.Type)
        {
            case Global.InteractionRewardType.Strike_3LockedWildsReel1:
            case Global.InteractionRewardType.Strike_3LockedWildsReel3:
                break;

            case Global.InteractionRewardType.Strike_FreeSpins:
                break;
            case Global.InteractionRewardType.Strike_3xWin:
            case Global.InteractionRewardType.Strike_2xBet:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces rather than adds, so only the last handler passed in is kept.
    /// </summary>
    public void SetStrikeButtonHandler(System.Action<Constants.BonusGameReward> strikeBtnClick)
    {
        StrikeButtonClickHandler = strikeBtnClick;
    }

    public void ShowStrikeBackPanel()
    {
        StrikeBackPanel.SetActive(true);
        // Coroutines started by name can only be stopped by name; stopping first means reopening
        // the panel never leaves two blink loops running on the same objects.
        StopCoroutine("PopupViewRemind");
        StartCoroutine("PopupViewRemind"); 
        // Counts are refreshed before SelectWeapon so the stock check inside
        // ShowGetMorePopUpIfNeeded and the labels both see current numbers.
        RefreshWeaponCounts();
        // Reuses the static selection, so the panel reopens on the weapon chosen last time.
        SelectWeapon(UIPositionSelected);
        StopCoroutine("HighlightSelectedButton");
        StartCoroutine("HighlightSelectedButton");
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    /// <summary>
    /// Blinks the view reminder forever, swapping arrow frames and label colour every half second,
    /// until stopped by name in ProcessStrikeButton or OnDestroy.
    /// </summary>
    IEnumerator PopupViewRemind()
    {
        ViewRemind.SetActive(true);
        while (true)
        {
            ViewRemind.transform.FindChild("FlashingArrow").GetComponent<UISprite>().spriteName = "Arrow_Blinking_Frame01";
            ViewRemind.transform.FindChild("RemindLabel").GetComponent<UILabel>().color = Color.gray;
            yield return new WaitForSeconds(0.5f);
            ViewRemind.transform.FindChild("FlashingArrow").GetComponent<UISprite>().spriteName = "Arrow_Blinking_Frame02";
            ViewRemind.transform.FindChild("RemindLabel").GetComponent<UILabel>().color = Color.white;
            yield return new WaitForSeconds(0.5f);
        }

    }

    private void HideStrikeBackPanel()
    {
        StrikeBackPanel.SetActive(false);
        // Only the highlight blink is stopped here; the view-reminder blink keeps running until
        // ProcessStrikeButton stops it.
        StopCoroutine("HighlightSelectedButton");
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
	}

    #region Strike Back Execute Action

    private void ExecuteStrikeBackAction()
    {
        SoundManager.Instance.PlayCelebrationMusic();

        // give out free spins
        if (Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Type == Global.InteractionRewardType.Strike_FreeSpins)
        {
            FreeSpinManager.Instance.AddFreeSpins(5);
        }

        AnimationManager.Instance.PlayAnimation(StrikeBackHelper.Instance.GetAnimClip());

        IconAnimation.Instance.PlayResetIconAnimation();
    }

    #endregion

    #region Refresh Weapon Count

    /// <summary>
    /// Called by GamePlayer after weapon stock changes, such as after a gem trade or purchase, so
    /// the labels and the out-of-stock state follow the new counts.
    /// </summary>
    private void OnStrikeWeaponDataUpdated()
    {
        RefreshWeaponCounts();

        ShowGetMorePopUpIfNeeded();
    }

    private void RefreshWeaponCounts()
    {
        var countOfWeapons = GamePlayer.Instance.GetAllWeaponsCount();

        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            // Update current weapon counts
            weapon.weaponCount.text = countOfWeapons[weapon.uiPosition].ToString();
        }
    }

    #endregion

    #region UIPosition Selection

    /// <summary>
    /// Static, so the selection survives hiding and reopening the panel. The arrow handlers can
    /// push it one past either end; SelectWeapon clamps it back.
    /// </summary>
    private static int UIPositionSelected = 0;

    private void CheckAndFixUIPositionSelected()
    {
        // Any value outside 0 to 4, for example 7, is replaced with the DuctTape slot before a
        // lookup.
        if ((UIPositionSelected < 0) || (UIPositionSelected > 4))
        {
            UIPositionSelected = Constants.strikeBackDictionary[Global.StrikeType.DuctTape].uiPosition;
        }
    }

    #endregion

    #region Strike Type and Anim clip.

    public Global.StrikeType GetStrikeType()
    {
        var strikeType = Global.StrikeType.DuctTape;

        CheckAndFixUIPositionSelected();

        // Returns the first entry whose slot matches the selection, or DuctTape if none does.
        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            if (weapon.uiPosition == UIPositionSelected)
            {
                strikeType = weapon.strikeType;
                break;
            }
        }

        return strikeType;
    }

    public AnimClip GetAnimClip()
    {
        var clip = AnimClip.StrikeBackDuctTape;

        CheckAndFixUIPositionSelected();

        // Same lookup as GetStrikeType but yields the strike animation, defaulting to the DuctTape
        // clip when no slot matches.
        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            if (weapon.uiPosition == UIPositionSelected)
            {
                clip = weapon.strikeAnimClip;
                break;
            }
        }

        return clip;
    }

    #endregion

    private int GetUIPositionFromUIButton(GameObject button)
    {
        // A null button, or one not bound to any weapon, falls back to the DuctTape slot.
        if (button == null)
        {
            return Constants.strikeBackDictionary[Global.StrikeType.DuctTape].uiPosition;
        }

        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            if (weapon.strikeButton == button)
            {
                return weapon.uiPosition;
            }
        }

        return Constants.strikeBackDictionary[Global.StrikeType.DuctTape].uiPosition;
    }

    #region UI related.

    private void HighlightWeaponButton(GameObject highLightItem)
    {
        
        // Every bound button is first reset to default depth with its white background hidden, so
        // exactly one button stays highlighted afterwards; entries with no button are skipped.
        foreach (var weapon in Constants.strikeBackDictionary.Values)
        {
            if (weapon.strikeButton != null)
            {
                weapon.strikeButton.GetComponent<UISprite>().depth = DefaultItemDepth;
                weapon.strikeButton.transform.FindChild("WhiteBg").gameObject.SetActive(false);
            }
        }

        // The passed object must be non-null and carry a UISprite and a "WhiteBg" child with a
        // UITexture.
        highLightItem.GetComponent<UISprite>().depth = HighLightItemDepth;
        highLightItem.transform.FindChild("WhiteBg").gameObject.SetActive(true);
        highLightItem.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.white;
        // Name and reward text come from GetStrikeType, so UIPositionSelected must already point
        // at the new weapon before this is called.
        StrikeWeaponName.text = Constants.strikeBackDictionary[GetStrikeType()].strikeWeaponType;
        ShowRewardInfoInPanel();
        SoundManager.Instance.PlayChime();
    }

    /// <summary>
    /// Pulses the selected weapon's white background between gray and white every half second. The
    /// selected button is looked up again on each half cycle, so the pulse moves to a newly chosen
    /// weapon without restarting.
    /// </summary>
    IEnumerator HighlightSelectedButton()
    {
        while (true)
        {
            if (Constants.strikeBackDictionary[StrikeBackHelper.Instance.GetStrikeType()].strikeButton != null)
            {
                Constants.strikeBackDictionary[StrikeBackHelper.Instance.GetStrikeType()].strikeButton.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.gray;
                yield return new WaitForSeconds(0.5f);
                Constants.strikeBackDictionary[StrikeBackHelper.Instance.GetStrikeType()].strikeButton.transform.FindChild("WhiteBg").GetComponent<UITexture>().color = Color.white;
                yield return new WaitForSeconds(0.5f);
            }
        }

    }

    private void ShowRewardInfoInPanel()
    {
        WeaponRewardInfo.transform.localPosition = RewardTextDefaultPosition;

        string reward = Constants.StikeBackRewards[GetStrikeType()].Info;

        // The spin count is appended only when the reward lasts more than one spin and is not free
        // spins: Info "2x Bet" with SpinCount 3 shows "2x Bet for 3 spins", while SpinCount 1
        // shows "2x Bet" alone.
        if (Constants.StikeBackRewards[GetStrikeType()].SpinCount > 1)
        {
            if (Constants.StikeBackRewards[GetStrikeType()].Type != Global.InteractionRewardType.Strike_FreeSpins)
            {
                reward += string.Format(" for {0} spins", Constants.StikeBackRewards[GetStrikeType()].SpinCount);
            }
        }

        WeaponRewardInfo.text = reward;
    }

    private void ShowGetMorePopUpIfNeeded()
    {
        // Stock is indexed by the strike type's numeric value here, while RefreshWeaponCounts uses
        // uiPosition.
        if (GamePlayer.Instance.GetAllWeaponsCount()[(int)GetStrikeType()] > 0)
        {
            StrikeBtn.GetComponent<BoxCollider>().enabled = true;
            StrikeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            NotEnoughWeaponRemind.SetActive(false);

            // With stock available both the out-of-stock popup and the forfeit confirmation are
            // hidden, so a player who just bought a weapon goes straight back to the strike
            // button.
            StrikeBackPanel.transform.FindChild("ConfirmDialog").gameObject.SetActive(false);
        }
        else
        {
            StrikeBtn.GetComponent<BoxCollider>().enabled = false;
            StrikeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            NotEnoughWeaponRemind.SetActive(true);
            
           
            // Caches the one-pack gem price so the gem-trade click and
            // RefreshOutOfWeaponsPopupData use the same figure; as a side effect this also sets
            // weaponPositionInDBArray.
            gemsForExchangeWeaponPack1 = GemsForExchangeStrike(1);
            NotEnoughWeaponRemind.transform.FindChild("GetWay").transform.FindChild("GetByGems").transform.FindChild("GetByGemsBtn").transform.FindChild("GemsNum").gameObject.GetComponent<UILabel>().text = gemsForExchangeWeaponPack1.ToString();
            NotEnoughWeaponRemind.transform.FindChild("GetWay").transform.FindChild("GetByGems").transform.FindChild("SelectedTrick").GetComponent<UISprite>().spriteName = GetSpriteNameByStrikeType(GetStrikeType());
            NotEnoughWeaponRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("SelectedTrick").GetComponent<UISprite>().spriteName = GetSpriteNameByStrikeType(GetStrikeType());
            // The returned ID is discarded; the call is made for its side effect of filling in the
            // purchase section's leftover gems and price label.
            GetPurchaseItemID();

            // The gem-trade button is enabled only when the balance covers the price, for example
            // 50 gems against a price of 40. Each branch also logs a different analytics event.
            if (GamePlayer.Instance.GetTotalCurrentGems() >= gemsForExchangeWeaponPack1)
            {
                GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.WeaponNotEnough.ToString();
                GAEventHelper.CreateGAEvent(GAEvent.GetWeapon.GetWeapon_GemsEnough, GAEventHelper.PurchaseEntryPoint_Type);

                GetByGemsBtn.GetComponent<BoxCollider>().enabled = true;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;

               
            }
            else
            {
                GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.WeaponNotEnough.ToString();
                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase1_DialogShown, GAEventHelper.PurchaseEntryPoint_Type);

                GetByGemsBtn.GetComponent<BoxCollider>().enabled = false;
                GetByGemsBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

               
            }


            // The cancel and confirm buttons are looked up and bound only on the out-of-stock
            // path. The handler is assigned rather than added, so repeated visits never stack
            // duplicate handlers.
            mCanceBonusBtn = NotEnoughWeaponRemind.transform.FindChild("CancelBonusBtn").gameObject;
            UIEventListener.Get(mCanceBonusBtn).onClick = ClickHandler;

            mConfirmDialog = StrikeBackPanel.transform.FindChild("ConfirmDialog").gameObject;
            mConfirmDialog.SetActive(false);

            mConfirmYesBtn = mConfirmDialog.transform.FindChild("YesBtn").gameObject;
            UIEventListener.Get(mConfirmYesBtn).onClick = ClickHandler;

            mConfirmGobackBtn = mConfirmDialog.transform.FindChild("GoBackBtn").gameObject;
            UIEventListener.Get(mConfirmGobackBtn).onClick = ClickHandler;
        }
    }


    /// <summary>
    /// Public so that gem-balance changes while the popup is open can re-gate the trade button; it
    /// compares against the price cached when the popup was last filled, and does nothing while the
    /// popup is hidden.
    /// </summary>
    public void RefreshOutOfWeaponsPopupData()
    {
        if (NotEnoughWeaponRemind.activeSelf)
        {
            if (GamePlayer.Instance.GetTotalCurrentGems() >= gemsForExchangeWeaponPack1)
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


    private string GetSpriteNameByStrikeType(Global.StrikeType strikeType)
    {
        // Any strike type without a case returns an empty sprite name.
        var spriteName = string.Empty;
        
        switch (strikeType)
        {
            case Global.StrikeType.DuctTape:
                spriteName = "Shop_Tape_Icon";
                break;
            case Global.StrikeType.Whack:
                spriteName = "Shop_Spank_Icon";
                break;
            case Global.StrikeType.BigDog:
                spriteName = "Shop_Dog_Icon";
                break;
            case Global.StrikeType.KetchUp:
                spriteName = "Shop_Ketchup_Icon";
                break;
            case Global.StrikeType.WaterBucket:
                spriteName = "Shop_Bucket_Icon";
                break;
        }
        return spriteName;
            
    }


    /// <summary>
    /// Last one-pack gem price, set by ShowGetMorePopUpIfNeeded and spent by the gem-trade click.
    /// </summary>
    private int gemsForExchangeWeaponPack1 = 0;

    /// <summary>
    /// Database slot of the last product matched by GemsForExchangeStrike. Every call overwrites
    /// it, including the calls made inside GetPurchaseItemID.
    /// </summary>
    private int weaponPositionInDBArray;

    private int GemsForExchangeStrike(int packNum)
    {
        // Takes the first exchange product with the requested pack number whose name matches the
        // selected reward's name, and returns 0 when none matches. A base price of 20 with a
        // multiplier of 2 gives 40.
        var totalPrice = 0;
        foreach (var productProperty in Constants.ExchangeProperties.Values)
        {
            if (productProperty.PackageNum == packNum)
            {
                if (productProperty.ProductName.Equals(Constants.StikeBackRewards[GetStrikeType()].Name))
                {
                    totalPrice = productProperty.BasePrice*Global.GetPriceMultiple();
                    weaponPositionInDBArray = productProperty.PositionInDBArray;
                    break;
                }
            }
        }

        return totalPrice;
    }

    private void SelectWeapon(int index)
    {
        // Clamps the index between WaterBucket's value (the low end) and DuctTape's value (the
        // high end), so an arrow step past either edge, such as -1, snaps back onto the last slot.
        index          = index > (int) Global.StrikeType.DuctTape ? (int) Global.StrikeType.DuctTape : index; // 4
        index          = index < (int) Global.StrikeType.WaterBucket ? (int) Global.StrikeType.WaterBucket : index; // 0
        UIPositionSelected = index;

        // The order matters: arrows, highlight and stock check all read UIPositionSelected through
        // GetStrikeType, so it is set first.
        SetLeftRightArrowsStatus();

        HighlightWeaponButton(Constants.strikeBackDictionary[GetStrikeType()].strikeButton);

        GAEventHelper.CreateGAEvent(GAEvent.GetWeapon.GetWeapon_DialogShown, GetStrikeType().ToString());

        ShowGetMorePopUpIfNeeded();

        // Starts the king's preview animation for the newly selected weapon; StopStrikeBackMode
        // and ProcessStrikeButton stop it later.
        AnimationManager.Instance.PlayStrickBackAnimationInPreView(GetStrikeType());
    }

    private void SetLeftRightArrowsStatus()
    {
        LeftSelectionArrow.GetComponent<BoxCollider>().enabled = true;
        LeftSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        RightSelectionArrow.GetComponent<BoxCollider>().enabled = true;
        RightSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;

        // The right arrow increments and the left arrow decrements, so each is disabled at the end
        // it would step past: right at DuctTape's value, left at WaterBucket's.
        if (UIPositionSelected == (int)Global.StrikeType.DuctTape)
        {
            RightSelectionArrow.GetComponent<BoxCollider>().enabled = false;
            RightSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
        }
        else if (UIPositionSelected == (int)Global.StrikeType.WaterBucket)
        {
            LeftSelectionArrow.GetComponent<BoxCollider>().enabled = false;
            LeftSelectionArrow.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
        }
    }

    

    #endregion
    private void ClickHandler(GameObject button)
    {
		// A single handler serves every button; it compares the clicked object against the stored
		// references in turn.
		if (button == mCanceBonusBtn)
        {
            NotEnoughWeaponRemind.SetActive(false);
            // Cancelling swaps the out-of-stock popup for a confirmation step; Go Back swaps them
            // back, and Yes forfeits the whole strike.
            mConfirmDialog.SetActive(true);
        }
        else if (button == mConfirmYesBtn)
        {
            GAEventHelper.CreateGAEvent(GAEvent.GetWeapon.GetWeapon_ForfeitClicked, GetStrikeType().ToString());
            isClickStrikeBtn = false;
            // The mode is stopped before the panel is hidden, so the preview animation is stopped
            // and the king is back to idle when the panel closes.
            StopStrikeBackMode();
            HideStrikeBackPanel();
        }
        else if (button == mConfirmGobackBtn)
        {
            mConfirmDialog.SetActive(false);
            NotEnoughWeaponRemind.SetActive(true);
        }

        else if (button == LeftSelectionArrow)
        {
            // go left
            UIPositionSelected--;
            SelectWeapon(UIPositionSelected);
        }
        else if (button == RightSelectionArrow)
        {
            // go right
            UIPositionSelected++;
            SelectWeapon(UIPositionSelected);
        }
        else if (button == DuctTapeButton || button == WhackButton || button == BigDogButton || button == KetchupButton || button == WaterBucketButton)
        {
            UIPositionSelected = GetUIPositionFromUIButton(button);
            SelectWeapon(UIPositionSelected);
        }
        else if (button == StrikeBtn)
        {
            ProcessStrikeButton();
        }
        else if (button == GetByPurchaseBtn) //when player buying by IAP
        {
            var purchaseItemID = GetPurchaseItemID();
            // No discount applies on this path, so the same pack ID goes into both the before- and
            // after-discount fields that PayHelper reads.
            PayHelper.IAPItemIDBeforeDiscount = purchaseItemID;
            PayHelper.IAPItemIDAfterDiscount  = purchaseItemID;

            PayHelper.IAPItemUse = IAPItemUse.Use_GetKingWeapon;
            GAEventHelper.PurchaseItem_ID = purchaseItemID;

            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseEntryPoint_Type);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseItem_ID);

            // The popup is closed only when the purchase reports a positive credit amount; a
            // cancelled or failed payment leaves it open.
            PayHelper.Pay(purchaseItemID, boughtCredits =>
            {
                if (boughtCredits > 0)
                {
                    NotEnoughWeaponRemind.SetActive(false);
                }
            });           
        }
        else if (button == GetByGemsBtn) //when player buying by using gems
        {
            GAEventHelper.CreateGAEvent(GAEvent.GetWeapon.GetWeapon_TradeClicked, GetStrikeType().ToString());

            // No balance check is made here; this branch relies on the button having been disabled
            // when gems were short. It charges the cached price and adds one weapon at the product
            // slot found by GemsForExchangeStrike.
            GamePlayer.Instance.CostGems(gemsForExchangeWeaponPack1);
            GamePlayer.Instance.BuyWeaponToAccount(weaponPositionInDBArray, 1);

            //Close out of stock pop up
            NotEnoughWeaponRemind.SetActive(false);
        }
    }
    
    private string GetPurchaseItemID()
    {
        var purchaseItemID = string.Empty;

        // Picks the first gem pack, in the order the dictionary enumerates, whose total gems
        // exceed the weapon price. For example, 100 regular plus 20 bonus against a price of 40
        // leaves 80 to show. It returns an empty ID when no pack covers the price.
        foreach (var itemKey in Constants.IAP_GEMS_PACK_LIST.Keys)
        {
            var itemProperty = Constants.IAP_ItemDefinition[itemKey];

            var totalGems  = itemProperty.regularCount + itemProperty.regularBonus;
            // The price is recomputed with Global.ExchangeTrickOrWeaponPack as the pack number,
            // which may differ from the one-pack price shown on the gem button.
            var leftGems   = totalGems - GemsForExchangeStrike(Global.ExchangeTrickOrWeaponPack);

            if (leftGems > 0)
            {
                purchaseItemID = itemKey;

                UpdatePurchaseUI(leftGems, Constants.IAP_GEMS_PACK_LIST[itemKey]);

                break;
            }
        }

        return purchaseItemID;
    }

    private void UpdatePurchaseUI(int leftGems, string buttonPrice)
    {
        NotEnoughWeaponRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("LeftGems").transform.FindChild("GemsNum").gameObject.GetComponent<UILabel>().text = leftGems.ToString();
        NotEnoughWeaponRemind.transform.FindChild("GetWay").transform.FindChild("GetByPurchase").transform.FindChild("GetByPurchaseBtn").transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = buttonPrice.ToString();
    }

    private void ProcessStrikeButton()
    {
        // Launching hides the view reminder for good; the blink is stopped by name to match how it
        // was started.
        StopCoroutine("PopupViewRemind");
		ViewRemind.SetActive(false);
 
        // Nothing happens without stock; otherwise exactly one weapon of the selected type is
        // consumed.
        if (GamePlayer.Instance.GetAllWeaponsCount()[(int)GetStrikeType()] > 0)
        {
            GamePlayer.Instance.CostWeaponNum((int)GetStrikeType(),1);
                        
            // The strike-type analytics event fires only when the weapon differs from the one used
            // last time.
            if (Global.PreviousStrikeType != GetStrikeType())
            {
                GAEventHelper.CreateGAEvent(GAEvent.Behaviour.StrikeType, GetStrikeType());
                Global.PreviousStrikeType = GetStrikeType();
            }
            // Reward text and CountRemaining are set before the action runs, so the bottom menu
            // already shows the reward when the celebration starts.
            SetBonusGameRewardInfo();
            HideStrikeBackPanel();
            ExecuteStrikeBackAction();
            
			// The preview is stopped and the strike clip is played again after
			// ExecuteStrikeBackAction, so the launch animation is the last one requested.
			AnimationManager.Instance.StopStrickBackAnimationInPreView();
            AnimationManager.Instance.PlayAnimation(StrikeBackHelper.Instance.GetAnimClip());

            isClickStrikeBtn = true;

			//Disable bet button click event
			DownMenu.Instance.DisableBetButtonClickEvent();
        }
    }

    private void SetBonusGameRewardInfo()
    {  
        var reward = Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()];
        var spinCount = Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].SpinCount;
        var infoText = Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Info;

        // Spin-count suffix rules differ slightly from the panel: any count other than 1 is
        // appended here, so SpinCount 3 gives "Info for next 3 spins". For free spins, the
        // collected-lights total is recorded in Global.PreviousFreeSpinCount instead.
        if (spinCount != 1 && reward.Type != Global.InteractionRewardType.Strike_FreeSpins)
        {
            infoText += string.Format(" for next {0} spins",spinCount); 
        }
        else if (reward.Type == Global.InteractionRewardType.Strike_FreeSpins)
        {
            Global.PreviousFreeSpinCount = GamePlayer.Instance.GetFreeSpinResult().GetTotalLightsCollected();
        }

        //show the text weapon
        DownMenu.Instance.UpdateBonusGameRewardText(infoText);                
		
        CountRemaining = spinCount;
    }

    private void RegistListener()
    {
        // Cancel and confirm-dialog buttons are not bound here; ShowGetMorePopUpIfNeeded binds
        // them when the out-of-stock popup is filled.
        UIEventListener.Get(LeftSelectionArrow).onClick = ClickHandler;
        UIEventListener.Get(RightSelectionArrow).onClick = ClickHandler;

        UIEventListener.Get(DuctTapeButton).onClick = ClickHandler;
        UIEventListener.Get(BigDogButton).onClick = ClickHandler;
        UIEventListener.Get(WhackButton).onClick = ClickHandler;
        UIEventListener.Get(KetchupButton).onClick = ClickHandler;
        UIEventListener.Get(WaterBucketButton).onClick = ClickHandler;

        UIEventListener.Get(StrikeBtn).onClick = ClickHandler;
        UIEventListener.Get(GetByGemsBtn).onClick = ClickHandler;
        UIEventListener.Get(GetByPurchaseBtn).onClick = ClickHandler;
    }

    public void OnDestroy()
    {
        // Clearing the static callback stops GamePlayer from calling into a destroyed helper after
        // the scene unloads.
        GamePlayer.OnStrikeWeaponDataUpdated = null;

        StopCoroutine("PopupViewRemind");

    }
}
