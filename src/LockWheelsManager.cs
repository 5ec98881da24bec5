/*
 * Runs the paid reel locks on a slot table. Each of four reel slots can offer a lock priced in
 * gems from the current bet; buying one spends the gems, marks the slot locked with a count of 5
 * and swaps the offer for a chain and count display. When gems run short, a popup lets the player
 * trade coins at 1000 per gem, buy gems, or cancel through a confirm dialog. Lock state lives in
 * static arrays shared by all instances, and in big-icon episodes reel index 2 is drawn on slot 3.
 * A first-run tooltip cycles through the locks until OK is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LockWheelsManager : MonoBehaviour {

	public enum LockWheel
	{
		LockFirst,
		LockSecond,
		LockThird,
		LockFourth
	}

	/// <summary>
	/// Parallel per-slot arrays indexed 0 to 3; loops here touch all four indices, so each needs at
	/// least four entries.
	/// </summary>
	[SerializeField] private GameObject[] LockWheelGroup;
	[SerializeField] private UISprite[] WheelTaperedEnd;
	[SerializeField] private UILabel[] WheelGemsLabel;
	[SerializeField] private UISprite[] WheelGemsIcon;
	[SerializeField] private GameObject[] WheelLockButton;
	[SerializeField] private UILabel[] WheelLockNumber;
	[SerializeField] private GameObject[] ChainGroup;

	//ToolTip
	[SerializeField] private GameObject bubbleBox;
	/// <summary>
	/// Indexed only 0 to 2 by the tooltip cycle, so three entries are enough.
	/// </summary>
	[SerializeField] private GameObject[] mBubbleArrow;

	//Pop-up
	[SerializeField] private GameObject mGetGemsRemind;
	[SerializeField] private GameObject mConfirmDialog;
	[SerializeField] private GameObject mTradeByCoins;
	[SerializeField] private GameObject mGetByPurchaseBtn;
	/// <summary>
	/// Filled by child-name lookups at runtime, not serialized; they stay null until the trade
	/// area, the out-of-gems popup or the tooltip has first been shown.
	/// </summary>
	private UILabel tradeOriginalCoinNum;
	private UILabel tradeTargetGemsNum;
	private GameObject tradeRatioBar;
	private GameObject tradeBtn;
	private GameObject mCancelGettingBtn;
	private GameObject mConfirmYesBtn;
	private GameObject mConfirmGobackBtn;
	private GameObject mOKBtn;


	public static LockWheelsManager Instance;
	/// <summary>
	/// True while a slot is locked; being static, the state outlives this component and is
	/// reconciled between slots 2 and 3 in ShowWheelStreelIfNeed.
	/// </summary>
	public static bool[] LockedWheelNumber = new bool[4];
	/// <summary>
	/// Reset to 5 whenever a slot is locked; SetLockNumber prints the value on the slot's lock
	/// label.
	/// </summary>
	public static int[] LockedWheelNumberCount = { 5, 5, 5, 5 };	
	public static int[] ReadyForLockWheel = { 5, 5, 5, 5 };

	/// <summary>
	/// Set once any lock is bought; while true, ShowLocksAnimation no longer previews locks on
	/// unlocked reels.
	/// </summary>
	public bool isLockedWheel = false;

	/// <summary>
	/// Kept so RefreshOutOfGemsPopupData can finish the purchase on the same reel once the player
	/// has enough gems.
	/// </summary>
	private int expectedLockBtnIndex;
	/// <summary>
	/// One spin handle per slot so ShowOneLockEvent can stop the old spin before starting a new
	/// one.
	/// </summary>
	private Coroutine[] lockBgAnimations = new Coroutine[4];


	/// <summary>
	/// Coins the trade button will spend; the gems credited are tradedCredits / 1000, so 3000 coins
	/// give 3 gems.
	/// </summary>
	private int tradedCredits = 0; //coin amount will use to trade for gems
	/// <summary>
	/// Set when reel 2 is hidden in a big-icon episode, because the hidden slot is then slot 3.
	/// </summary>
	public static bool Hide3rdWheel = false;

	void Awake () 
	{
		Instance = this;
	}

	void Start () {
		RegistListener ();
	}

	private void RegistListener()
	{
		UIEventListener.Get (WheelLockButton[0]).onClick = ClickHandler;
		UIEventListener.Get (WheelLockButton[1]).onClick = ClickHandler;
		UIEventListener.Get (WheelLockButton[2]).onClick = ClickHandler;
		UIEventListener.Get (WheelLockButton[3]).onClick = ClickHandler;
		// The popup and tooltip buttons are wired later, when their windows are first set up.
		UIEventListener.Get (mGetByPurchaseBtn).onClick = ClickHandler;
	}

	/// <summary>
	/// Matches the clicked object by reference against the known buttons; the popup buttons only
	/// match after their lookups have run.
	/// </summary>
	private void ClickHandler(GameObject button)
	{
		if (button == WheelLockButton[0])
		{
			ClickLockButton (0);
		}
		else if (button == WheelLockButton[1])
		{
			ClickLockButton (1);
		}
		else if (button == WheelLockButton[2])
		{
			ClickLockButton (2);
		}
		else if (button == WheelLockButton[3])
		{
			ClickLockButton (3);
		}
		else if (button == mOKBtn)
		{
			CloseLockWheelPrompt ();
		}
		else if (button == tradeBtn) 
		{
			GAEventHelper.CreateGAEvent (GAEvent.GetLock.GetLock_TradeClicked);

			// Coins are spent before gems are granted; the refresh then completes the pending lock
			// if the player can now afford it.
			GamePlayer.Instance.CostCredits (tradedCredits);
			GamePlayer.Instance.AddTradedGemsToAccount (tradedCredits / 1000);
			
			RefreshOutOfGemsPopupData ();
		}
		else if(button == mGetByPurchaseBtn)
		{
			string itemID = "1000_gems";
			PayHelper.IAPItemIDBeforeDiscount = itemID;
			// The same item id is used before and after discount.
			PayHelper.IAPItemIDAfterDiscount = itemID; //has no discount in lock wheels
			PayHelper.IAPItemUse = IAPItemUse.Use_Common;
			GAEventHelper.PurchaseItem_ID =  itemID;
			GAEventHelper.CreateGAEvent (
				GAEvent.IAP.Purchase2_ItemClicked, 
				GAEventHelper.PurchaseEntryPoint_Type);
			GAEventHelper.CreateGAEvent (
				GAEvent.IAP.Purchase2_ItemClicked,
				GAEventHelper.PurchaseItem_ID);
			// The popup is refreshed only when the purchase reports a positive amount, so a
			// cancelled or failed payment leaves it unchanged.
			PayHelper.Pay (itemID, delegate(int boughtCredits) {
				
				if (boughtCredits > 0) 
				{
					RefreshOutOfGemsPopupData ();
				}
				
			});	
		}
		else if (button == mCancelGettingBtn) 
		{
			// Cancel does not close right away: it swaps to the confirm dialog, where Yes forfeits
			// and GoBack returns to the popup.
			mConfirmDialog.SetActive (true);
			mGetGemsRemind.SetActive (false);
		}
		else if (button == mConfirmYesBtn) 
		{
			GAEventHelper.CreateGAEvent (GAEvent.GetLock.GetLock_ForfeitClicked);

			mConfirmDialog.SetActive (false);
			CloseGetGemsRemind ();
		}
		else if (button == mConfirmGobackBtn) 
		{
			mConfirmDialog.SetActive (false);
			mGetGemsRemind.SetActive (true);
		}
	}

	private void ClickLockButton(int buttonIndex)
	{
		// Stored before the gem check so the failing path can resume this reel later.
		expectedLockBtnIndex = buttonIndex;

		if (GamePlayer.Instance.GetTotalCurrentGems () >= GetGemsLabel()) 
		{
			GAEventHelper.CreateGAEvent (GAEvent.GetLock.GetLock_ReelLocked,"ReelIndex: "+buttonIndex);
			GamePlayer.Instance.CostGems (GetGemsLabel());
			LockedWheelNumber [buttonIndex] = true;
			LockedWheelNumberCount [buttonIndex] = 5;

			// ShowStreel shows reel 2 on slot 3 in big-icon episodes.
			ShowStreel (buttonIndex);
			//hide other no-locked one
			for (int i = 0; i < 4; i++) 
			{
				if(i != buttonIndex)
				{
					// In a big-icon episode, reel 2 hides slot 3; if slot 3 is already locked,
					// hiding it would remove its locked display, so that case is skipped.
					if((i == 2)&&TableController.Instance.CurrentLevelIsBigIconEpisode()&&(LockedWheelNumber[i+1]==true))
					{
					}
					else if(LockedWheelNumber[i] == false)
					{
						ShowOneLock(i,false);
					}
				}
			}

			isLockedWheel = true;
		} 
		else 
		{
			ShowGemsNotEnoughPopup ();
		}
	}

	private void OpenGetGemsRemind()
	{
		// The guard keeps the popup from being registered with the popup manager twice.
		if (!mGetGemsRemind.activeSelf) {
			mGetGemsRemind.SetActive (true);
			PopupWindowManager.Instance.ShowOtherPopupWindow (PopupWindowManager.PopupWindowType.None);
		}
	}

	public void RefreshOutOfGemsPopupData()
	{
		if (mGetGemsRemind.activeSelf) 
		{
			if (GamePlayer.Instance.GetTotalCurrentGems () >= GetGemsLabel ()) 
			{
				CloseGetGemsRemind();
				// The offer is shown again first, then the purchase is retried, which spends the
				// gems and replaces the offer with the locked display.
				ShowOneLock(expectedLockBtnIndex,true);
				ClickLockButton(expectedLockBtnIndex);
			}
			// The trade area and slider are reset even when the popup was just closed.
			ShowTradeAreaInfo (0f);
			UISlider slider = mTradeByCoins.transform.FindChild("TradelRatioBar").GetComponent<UISlider>();
			slider.value = 0f;
		}
	}

	private void CloseGetGemsRemind()
	{
		mGetGemsRemind.SetActive (false);
		PopupWindowManager.Instance.CloseOtherPopupWindow (PopupWindowManager.PopupWindowType.None);
	}

	private void ShowGemsNotEnoughPopup()
	{
		// The entry point is set before the dialog-shown event so the event carries it.
		GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.LockWheel.ToString();
		GAEventHelper.CreateGAEvent (
			GAEvent.IAP.Purchase1_DialogShown,
			GAEventHelper.PurchaseEntryPoint_Type);

		//show out of gems popup window
		OpenGetGemsRemind ();

		//init tradeAreaInfo UI or fresh Data(if > 0 sliding...)
		ShowTradeAreaInfo (0f);

		//init TradelRatioBar
		UISlider slider = mTradeByCoins.transform.FindChild("TradelRatioBar").GetComponent<UISlider> ();
		slider.value = 0f;
		// EventDelegate.Set replaces earlier handlers, so opening the popup again does not stack
		// slider callbacks.
		EventDelegate.Set (slider.onChange, new EventDelegate (() => {
			ShowTradeAreaInfo (slider.value);
		}));

		//init innerBtn
		mCancelGettingBtn = mGetGemsRemind.transform.FindChild ("CancelBtn").gameObject;
		UIEventListener.Get (mCancelGettingBtn).onClick = ClickHandler;
		
		//init ConfirmDialog
		mConfirmYesBtn = mConfirmDialog.transform.FindChild ("YesBtn").gameObject;
		UIEventListener.Get (mConfirmYesBtn).onClick = ClickHandler;
		
		mConfirmGobackBtn = mConfirmDialog.transform.FindChild ("GoBackBtn").gameObject;
		UIEventListener.Get (mConfirmGobackBtn).onClick = ClickHandler;
	}

	/// <summary>
	/// initialize TradeAreaInfo or Fresh Trade Area data
	/// </summary>
	/// <param name="ratio">sliding bar ratio</param>
	private void ShowTradeAreaInfo(float ratio)
	{
		//init tradedCredits label and data
		tradedCredits = 0;
		tradeOriginalCoinNum = mTradeByCoins.transform.FindChild("iconIcon").FindChild("iconsNum").GetComponent<UILabel>();
		tradeTargetGemsNum = mTradeByCoins.transform.FindChild("gemsIcon").FindChild("gemsNum").GetComponent<UILabel>();
		tradeBtn =	mTradeByCoins.transform.FindChild ("tradeBtn").gameObject;
		
		//count tradedCredits & check get gems(gems diff from current bet)  > coins
		int tradedGems = GetGemsLabel() - GamePlayer.Instance.GetTotalCurrentGems();
		int mingemsCoins = tradedGems * 1000;
		if (GamePlayer.Instance.GetTotalCurrentCredits () < mingemsCoins)
		{
			tradeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
			tradeBtn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			tradeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
			tradeBtn.GetComponent<BoxCollider>().enabled = true;
			UIEventListener.Get(tradeBtn).onClick = ClickHandler;
		}

		// Worked case: 25,500 credits at slider 0.5 give 12,750, rounded down to 12,000 coins for
		// 12 gems; anything below the 4000 minimum is raised to 4000.
		int tempGenerateCredits = (int)(GamePlayer.Instance.GetTotalCurrentCredits() * ratio);
		if (tempGenerateCredits < mingemsCoins) 
		{
			tradedCredits = mingemsCoins;
		} 
		else 
		{
			tradedCredits = tempGenerateCredits/1000*1000;
		}
		
		//refresh tradeIcons and tradeGems label instead target item
		tradeOriginalCoinNum.text = Global.ConvertToStringWithComma (tradedCredits).ToString();	
		tradeTargetGemsNum.text = Global.ConvertToStringWithComma (tradedCredits / 1000).ToString();
	}

	/// <summary>
	/// Hides the streel. (endding effect)
	/// </summary>
	/// <param name="wheelNumber">Wheel number.</param>
	public void HideStreel( int wheelNumber )
	{
		// Reel 2 in a big-icon episode maps to slot 3, as in ShowStreel and ShowOneLock.
		if ((wheelNumber == 2) && TableController.Instance.CurrentLevelIsBigIconEpisode()) 
		{
			HideStreelEvent (wheelNumber + 1);
			Hide3rdWheel = true;
		} 
		else 
		{
			HideStreelEvent (wheelNumber);
		}
	}

	private void HideStreelEvent( int wheelNumber )
	{
		// Clearing the flag frees the slot to offer a lock again.
		LockedWheelNumber [wheelNumber] = false;
		ChainGroup [wheelNumber].SetActive (false);
		WheelLockNumber [wheelNumber].gameObject.SetActive (false);
		
		WheelTaperedEnd [wheelNumber].gameObject.SetActive (false);
		LockWheelGroup [wheelNumber].gameObject.SetActive (false);
	}

	/// <summary>
	/// Sets the lock number.
	/// </summary>
	/// <param name="wheelNumber">Wheel number.</param>
	public void SetLockNumber( int wheelNumber )
	{
		if ((wheelNumber == 2) && TableController.Instance.CurrentLevelIsBigIconEpisode()) {
	
			// Reads the count of the mapped slot so the label matches the slot actually shown.
			WheelLockNumber [wheelNumber + 1].GetComponent<UILabel> ().text = LockedWheelNumberCount [wheelNumber + 1].ToString ();
		} else {
				
			WheelLockNumber [wheelNumber].GetComponent<UILabel> ().text = LockedWheelNumberCount [wheelNumber].ToString ();
		}
	}

	private void ShowStreel( int wheelNumber )
	{
		if ((wheelNumber == 2) && TableController.Instance.CurrentLevelIsBigIconEpisode()) {
			ShowStreelEvent (wheelNumber + 1);
		} else {
			ShowStreelEvent (wheelNumber);

		}
		
	}

	private void ShowStreelEvent( int wheelNumber )
	{
		LockWheelGroup [wheelNumber].SetActive (true);
		ChainGroup [wheelNumber].SetActive (true);
		WheelTaperedEnd [wheelNumber].gameObject.GetComponent<UISprite> ().spriteName = "Lock_Ring";
		Vector3 temp = WheelTaperedEnd [wheelNumber].gameObject.transform.localPosition;
		// The locked ring sits at y 85, while an unbought offer puts it at 113 in
		// ShowOneLockEvent.
		temp.y = 85;
		WheelTaperedEnd [wheelNumber].gameObject.transform.localPosition = temp;
		
		//set gems label did not show up
		WheelGemsIcon[wheelNumber].gameObject.SetActive( false );
		WheelGemsLabel[wheelNumber].gameObject.SetActive( false );
		
		WheelLockNumber [wheelNumber].gameObject.SetActive (true);
		// The collider is disabled so a locked slot cannot be bought again.
		WheelLockButton [wheelNumber].gameObject.GetComponent<BoxCollider> ().enabled = false;
		
		SetLockNumber (wheelNumber);
	}

	void Update () {
		
	}


	IEnumerator ArrowFlashing(GameObject arrow)
	{
		// Alternates two sprite frames and the label colour every 0.25 s until the arrow is
		// deactivated.
		while (arrow.activeSelf) {

			arrow.GetComponent<UISprite>().spriteName = "Arrow_Blinking_Frame01";
			arrow.transform.FindChild("label").GetComponent<UILabel>().color = Color.gray;
			yield return new WaitForSeconds(0.25f);
			arrow.GetComponent<UISprite>().spriteName = "Arrow_Blinking_Frame02";
			arrow.transform.FindChild("label").GetComponent<UILabel>().color = Color.white;
			yield return new WaitForSeconds(0.25f);
		}
	}		

	public void ShowLockWheelPrompt()
	{
		//is first time
		if (!LocalUserAccount.GetInstance ().HasShownLockReelDemo) 
		{
			//adjust panel order
			GetComponent<UIPanel> ().sortingOrder = 3;

			mOKBtn = bubbleBox.transform.FindChild ("OKButton").gameObject;
			// OK stays disabled until the tooltip cycle has shown all three locks once.
			mOKBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
			mOKBtn.GetComponent<BoxCollider> ().enabled = false;
			UIEventListener.Get (mOKBtn).onClick = ClickHandler;

			bubbleBox.gameObject.SetActive (true);

			// The string-based start is needed so the matching string-based stop can cancel a
			// running cycle before another begins.
			StopCoroutine ("ShowOrHideAllLocksAndChains");
			StartCoroutine("ShowOrHideAllLocksAndChains", true);
			PopupWindowManager.Instance.ShowOtherPopupWindow (PopupWindowManager.PopupWindowType.None);
		} 
		//not first
		else 
		{
			//adjust panel order
			GetComponent<UIPanel> ().sortingOrder = 2;		
			// HideAllLocks also stops every coroutine, lock spins included.
			HideAllLocks ();
		}
	}

	private void CloseLockWheelPrompt()
	{
		LocalUserAccount.GetInstance ().HasShownLockReelDemo = true;

		StopCoroutine ("ShowOrHideAllLocksAndChains");
		StartCoroutine("ShowOrHideAllLocksAndChains", false);

		bubbleBox.gameObject.SetActive (false);
		PopupWindowManager.Instance.CloseOtherPopupWindow (PopupWindowManager.PopupWindowType.None);
	}

	public void ShowWheelLock( int wheelNumber )
	{
		// Restarting cancels a pending hide from an earlier reel's preview.
		StopCoroutine("ShowLocksAnimation");
		StartCoroutine ("ShowLocksAnimation", wheelNumber);
	}

	private void HideAllLocks()
	{
		//stop all play animation
		StopAllCoroutines();

		for (int i = 0; i < 4; i++)
		{
			if((i == 2)&&TableController.Instance.CurrentLevelIsBigIconEpisode()&&(LockedWheelNumber[i+1]==true))
			{
			}
			else if( LockedWheelNumber[i] == false )
			{
				ShowOneLock(i,false);
			}
		}
	}

	/// <summary>
	/// With bShow true the loop never ends: it shows slots 0, 1 and 2 in turn, hiding the previous
	/// one (2 before 0), waits one second each, then resets i to -1. With false it hides all four
	/// once without waiting.
	/// </summary>
	IEnumerator ShowOrHideAllLocksAndChains(bool bShow)
	{
		for( int i = 0; i < 4; i++ )
		{
			ShowOneLock(i,bShow);
			ChainGroup[i].gameObject.SetActive( bShow );
			
			if(i<3)
			{
				mBubbleArrow[i].gameObject.SetActive(bShow);
			}

			// Runs after ShowOneLock, which re-enables the collider, so lock buttons stay
			// unclickable during the demo.
			WheelLockButton [i].gameObject.GetComponent<BoxCollider> ().enabled = false;

			if(bShow)
			{
				//delay showOrHide
				int lastWheelNum;
				if(i==0)
				lastWheelNum = 2; 
				else
				lastWheelNum = i-1;
				
				ShowOneLock(lastWheelNum,!bShow);
				ChainGroup[lastWheelNum].gameObject.SetActive( !bShow );
				mBubbleArrow[lastWheelNum].gameObject.SetActive(!bShow);
				yield return new WaitForSeconds(1.0f);
				
				//show ok of tooltip
				if(i == 2)
				{
					i = -1;
					mOKBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
					mOKBtn.GetComponent<BoxCollider> ().enabled = true;
				}
			}

		}
	}
	
	//use wheel index to count show wheel lock
	IEnumerator ShowLocksAnimation(int wheelNumber)
	{

		// A locked reel only waits. An unlocked reel, while no lock is bought, shows its offer for
		// two seconds, then hides it unless the reel or its mapped slot got locked meanwhile.
		if (LockedWheelNumber [wheelNumber]) {
			yield return new WaitForSeconds (1.0f);	
		} else if (!isLockedWheel) 
		{
			ShowOneLock (wheelNumber, true);
			yield return new WaitForSeconds(2.0f);
			if ((wheelNumber == 2) && TableController.Instance.CurrentLevelIsBigIconEpisode () && (LockedWheelNumber [wheelNumber + 1] == true)) {
			} else if (LockedWheelNumber [wheelNumber] == false) {
				ShowOneLock (wheelNumber, false);
			}

		}
	}

	IEnumerator PlayLockBgAnimation(GameObject gameObj)
	{
		// Turns the background 10 degrees per frame and wraps to 0 after passing -360, until the
		// object is inactive.
		float mLockBgRotationZ = 0;
		while( gameObj.activeSelf )
		{
			if(mLockBgRotationZ > -360f)
			{
				mLockBgRotationZ -= 10;
			}
			else
			{
				mLockBgRotationZ = 0;
			}
			
			gameObj.transform.localEulerAngles= new Vector3(transform.localEulerAngles.x,
				transform.localEulerAngles.y, mLockBgRotationZ);
			yield return null;
		}
	}

	private void ShowOneLock(int i, bool bShow)
	{
		if( ( i == 2 ) &&  TableController.Instance.CurrentLevelIsBigIconEpisode() ) 
		{
			ShowOneLockEvent( i+1, bShow );
		} 
		else 
		{
			ShowOneLockEvent( i, bShow );
		}
	}

	/// <summary>
	/// Shows one lock. (bShow= true, show gems icon, gems label, ring ; bShow= false hide ring, key number)
	/// </summary>
	/// <param name="i">The index.</param>
	/// <param name="bShow">If set to <c>true</c> b show.</param>
	private void ShowOneLockEvent(int i, bool bShow)
	{
		LockWheelGroup [i].gameObject.SetActive (bShow);
		// The not-enough-gems tip is hidden on every show or hide.
		LockWheelGroup[i].transform.FindChild("Lock").FindChild("GemsNotEnoughTip").gameObject.SetActive(false);

		// Stops any earlier spin so each slot has at most one running.
		if (lockBgAnimations [i] != null) StopCoroutine (lockBgAnimations [i]);
		if (bShow) 
		{
			lockBgAnimations [i] = StartCoroutine (PlayLockBgAnimation (LockWheelGroup [i].transform.FindChild ("Lock").FindChild ("Bg").gameObject));
		}

		WheelGemsIcon[i].gameObject.SetActive( bShow );
		WheelGemsLabel[i].gameObject.SetActive( bShow );
		// The price is recomputed from the current bet each time.
		WheelGemsLabel [i].gameObject.GetComponent<UILabel> ().text = GetGemsLabel().ToString();
		
		WheelLockButton [i].gameObject.SetActive (bShow);
		// Enabled in both cases; callers such as the tooltip cycle disable it afterward when
		// needed.
		WheelLockButton [i].gameObject.GetComponent<BoxCollider> ().enabled = true;
		WheelTaperedEnd [i].gameObject.SetActive (bShow);
		WheelTaperedEnd [i].gameObject.GetComponent<UISprite> ().spriteName = "Lock_Ring";
		Vector3 temp = WheelTaperedEnd [i].gameObject.transform.localPosition;
		temp.y = 113;
		WheelTaperedEnd [i].gameObject.transform.localPosition = temp;
		
		// The lock count and chain show only when the offer is hidden.
		WheelLockNumber [i].gameObject.SetActive (!bShow);
		ChainGroup [i].gameObject.SetActive (!bShow);
	}

	public void ResetLockWheelsTipWindow()
	{
		bubbleBox.gameObject.SetActive (false);
		// Stops the tooltip cycle, previews and lock spins together.
		StopAllCoroutines ();
	}

	//when show tooltip first, wheel streel show not normal
	public void ShowWheelStreelIfNeed()
	{
		// Moves lock state between slots 2 and 3 to fit the level type. A normal level keeps slot
		// 2 and moves slot 3's lock and count there; a big-icon level does the reverse. Each
		// locked slot with a positive count is then redrawn.
		if (!TableController.Instance.CurrentLevelIsBigIconEpisode ()) 
		{
			if(LockedWheelNumber[2])
			{
				LockedWheelNumber[3] = false;
			}
			else if(LockedWheelNumber[3])
			{
				LockedWheelNumber[2] = LockedWheelNumber[3];
				LockedWheelNumberCount[2] = LockedWheelNumberCount[3];
				LockedWheelNumber[3] = false;

				//after switch from bigEpisode, the slot default hide by 3-5, so after switch back manually show it.
				LockedWheelNumber[2] = true;
			}
		}
		else
		{
			if( LockedWheelNumber[3])
			{
				LockedWheelNumber[2] = false;
			}
			else if(LockedWheelNumber[2])
			{
				LockedWheelNumber[3] = LockedWheelNumber[2];
				LockedWheelNumberCount[3] = LockedWheelNumberCount[2];
				LockedWheelNumber[3] = true;
				LockedWheelNumber[2] = false;
			}
		}

		for (int i = 0; i < 4; i++) 
		{
			if(LockedWheelNumber[i] && LockedWheelNumberCount[i] > 0)
			{
				ShowStreel(i);
			}
		}
	}

	/// <summary>
	/// Finds the first bet threshold the latest bet does not exceed and charges 2 gems per step.
	/// With thresholds {100, 500, 2000}, a bet of 300 stops at index 1 for 4 gems, a bet over 2000
	/// gives 8, and an empty array gives 2.
	/// </summary>
	private int GetGemsLabel()
	{
		List<int> iBetRangeList = new List<int>();		
		iBetRangeList = LevelUpManager.GetCurrentLevelProperties().BetRangeList;
		int[] iAllEpisodeBetArray = LevelUpManager.GetCurrentLevelProperties().AllEpisodeBetArray;
		
		//calculate bet range, get gems label
		int iAllEpisodeBetArrayCount = iAllEpisodeBetArray.Length;

		int checkStep = 0;
		int lblValue = 0;
		for (; checkStep < iAllEpisodeBetArrayCount; checkStep++) 
		{
			if(Global.LatestBet <= iAllEpisodeBetArray[checkStep])
			{
				break;
			}
		}
		
		lblValue = 2 * (checkStep + 1);

		return lblValue;
	}
}
