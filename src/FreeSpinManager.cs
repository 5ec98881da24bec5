/*
 * Runs the free-spin bonus round of a slot game. It tracks the spins left, the credits won across
 * the round, and a row of indicator sprites that light up as free-spin symbols are collected.
 * AddFreeSpins grants spins, then each PlayFreeSpin call consumes one and fires the callback given
 * to Init; the first call of a round first runs the intro and InitFreeSpin. Credits build up in a
 * static total that ShowFreeSpinResult displays and then clears. The share and close buttons
 * coordinate with the result coroutines through the static isFreeSpinSharePopUpVisible flag, which
 * those coroutines poll each frame.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

public class FreeSpinManager : MonoBehaviour
{
	#region public variables
	/// <summary>
	/// Assigned in Awake, so the most recently awakened component is the one other code reaches.
	/// </summary>
	public static FreeSpinManager Instance = null;

	public UISprite[] FreeSpinSprites;
	public GameObject FreeSpinWinMessageLabel;
	public GameObject FreeSpinMessageLabel;
	public GameObject FreeSpinCloseButton;
	public GameObject FreeSpinButton;
	public UILabel FreeSpinTotalWinCredits;
	public UILabel FreeSpinPlayCount;
	public UISprite HighlightVine;
	public UISprite HighlightBgFrame;
	#endregion

	#region private variables
	private const float mFreeSpinTransitionTime = 0.12f;
	
	[SerializeField] GameObject FreeSpinPanel;
	
	/// <summary>
	/// Static, so the running total belongs to the type rather than to one component and outlives
	/// this object.
	/// </summary>
	static int TotalFreeSpinCredits = 0;
	/// <summary>
	/// Invoked with true by PlayFreeSpin; until Init supplies it, PlayFreeSpin consumes no spins.
	/// </summary>
	Action<bool> spinBtnClick;
	
	private float mLightFlashingTimeInSeconds = 1.5f;
	private float mLightFlashingInterval = 0.25f;
	private float mLightFlyingAnimationDuration = 0.8f;
	
	static int countRemaining;
	bool inFreeSpin = false;
	bool isLastFreeSpin = false;
	
	/// <summary>
	/// True from the moment AddFreeSpins starts a new round until the next PlayFreeSpin, which uses
	/// it to run the intro once.
	/// </summary>
	bool isWhenTriggered = false;
	
	public static bool isFastMode = false;
	public static bool isFreeSpinSharePopUpVisible = false;
	public static bool isPlayingBonusGame = false;
	#endregion

	#region unity functions
	void Awake ()
	{
		Instance = this;
		// Button wiring happens in Awake, so FreeSpinButton and FreeSpinCloseButton must already
		// be assigned in the inspector.
		RegistListener ();
	}
	
	void Start ()
	{
		// Restores lights already collected, e.g. a total of 3 activates sprites 0 to 2.
		ShowCurrentFreeSpinCollectionIcons ();
	}
	#endregion

	#region public functions
	public void Init (Action<bool> spinBtnClick)
	{
		this.spinBtnClick = spinBtnClick;
	}

	public void SetPlayAnimation (bool value)
	{
		isFastMode = value;
	}

	public bool GetPlayAnimation ()
	{
		return isFastMode;
	}
	#endregion

	#region light animations
	/// <summary>
	/// Shows the single light earned from the puppy trick, waits one flight duration, then hides it
	/// and rewinds its tween so it can play again.
	/// </summary>
	IEnumerator ShowFreeSpinLightsFlyingFromPuppyTrick (GameObject puppy)
	{
		puppy.GetComponent<UISprite> ().enabled = true;
		puppy.GetComponent<TweenPosition> ().enabled = true;
		yield return new WaitForSeconds (mLightFlyingAnimationDuration);
		puppy.GetComponent<UISprite> ().enabled = false;
		puppy.GetComponent<TweenPosition> ().ResetToBeginning ();
		IconManager.Instance.DestroyAllMovingIcons ();
	}

	/// <summary>
	/// Pulses the reel symbols for the time PlayIconScale returns, then flies a clone of each one
	/// to its light slot. Slots start at the count held before collection and clamp to the last
	/// sprite: 3 symbols with 4 lights already lit and 5 sprites all target index 4.
	/// </summary>
	IEnumerator ShowFreeSpinLightsFlying (int totalLightsBeforeCollection)
	{
		float scaledSeconds = IconManager.Instance.PlayIconScale (SpinResult.Instance.FreeSymbolSprites, 0);
		yield return new WaitForSeconds (scaledSeconds);
		IconManager.Instance.StopAllScalingIcons ();

		int freeSpinSpritesIndex = totalLightsBeforeCollection;
		foreach (UISprite freeSymbolSprite in SpinResult.Instance.FreeSymbolSprites) {
			UISprite freeSymbolObj = Instantiate<UISprite> (freeSymbolSprite);
			freeSymbolObj.transform.position = freeSymbolSprite.transform.position;
			freeSymbolObj.transform.parent = freeSymbolSprite.transform.parent.parent.parent.parent;
			freeSymbolObj.depth = 1;

			if (freeSpinSpritesIndex >= FreeSpinSprites.Length) {
				freeSpinSpritesIndex = FreeSpinSprites.Length - 1;
			}

			Vector3 targetPosition = UIRootPosition.GetWolrdUIRootPositionByVector (FreeSpinSprites [freeSpinSpritesIndex].transform.position);
			IconManager.Instance.PlayIconMove (freeSymbolObj, targetPosition, mLightFlyingAnimationDuration);
			IconManager.Instance.PlayIconScale (freeSymbolObj, 1, mLightFlyingAnimationDuration);
			freeSpinSpritesIndex++;
		}

		yield return new WaitForSeconds (mLightFlyingAnimationDuration);
		IconManager.Instance.StopAllScalingIcons ();
		IconManager.Instance.DestroyAllMovingIcons ();
	}

	/// <summary>
	/// When the row was already full (5 before and 5 after), the start drops to 4 so the last light
	/// still flashes.
	/// </summary>
	IEnumerator ShowLightsFlashingOnSpinButton (int totalLightsBeforeCollection, int totalLightsAfterCollection)
	{
		if (totalLightsBeforeCollection == 5 && totalLightsAfterCollection == 5) {
			totalLightsBeforeCollection = 4;
		}

		float timeRemaining = mLightFlashingTimeInSeconds;
		// Each outer pass hides, then shows, so the lights end visible. With 1.5 s and 0.25 s
		// steps, the loop runs 6 ticks, or 3 off/on cycles.
		while (timeRemaining > 0f) {
			for (int i = 0; i < 2; i++) {
				for (int index = totalLightsBeforeCollection; index < totalLightsAfterCollection && index < FreeSpinSprites.Length; index++) {
					FreeSpinSprites [index].gameObject.SetActive (i != 0);
				}
				yield return new WaitForSeconds (mLightFlashingInterval);
				timeRemaining -= mLightFlashingInterval;
			}
		}
	}

	public void ShowFreeSpinLightsAfterBonusGame ()
	{
		GamePlayer.Instance.GetFreeSpinResult ().CollectLights (Global.PreviousFreeSpinCount);
		ShowCurrentFreeSpinCollectionIcons ();
	}

	/// <summary>
	/// Ordinary collection is skipped during free spins; only the puppy path still adds a light.
	/// The totals are read before and after CollectLights, so the flash covers exactly the new
	/// lights.
	/// </summary>
	public IEnumerator CollectFreeSpinLights (GameObject puppy = null)
	{
		if (inFreeSpin && puppy == null) {
			yield break;
		}
		if (FreeSpinSprites == null) {
			yield break;
		}

		int totalLightsBeforeCollection = SpinResult.Instance.GetTotalFreeSpinLightsCollected ();
		// The puppy always grants one light; otherwise the count comes from the current spin's
		// result.
		int lightsToCollect = puppy != null ? 1 : GamePlayer.Instance.GetFreeSpinResult ().GetLightsCollectedFromThisSpin ();
		GamePlayer.Instance.GetFreeSpinResult ().CollectLights (lightsToCollect);
		int totalLightsAfterCollection = SpinResult.Instance.GetTotalFreeSpinLightsCollected ();

		if (puppy != null) {
			yield return StartCoroutine (ShowFreeSpinLightsFlyingFromPuppyTrick (puppy));
		} else {
			yield return StartCoroutine (ShowFreeSpinLightsFlying (totalLightsBeforeCollection));
		}
		yield return StartCoroutine (ShowLightsFlashingOnSpinButton (totalLightsBeforeCollection, totalLightsAfterCollection));
	}

	/// <summary>
	/// Toggles every collected light on each of the 6 ticks. That is an even number, so each light
	/// ends in the state it started in.
	/// </summary>
	IEnumerator FlashFreeSpinLights ()
	{
		float leftSeconds = mLightFlashingTimeInSeconds;
		while (leftSeconds > 0f) {
			for (int i = 0; i < 2; i++) {
				for (int index = 0; index < SpinResult.Instance.GetTotalFreeSpinLightsCollected (); index++) {
					FreeSpinSprites [index].gameObject.SetActive (!FreeSpinSprites [index].gameObject.activeSelf);
				}
				yield return new WaitForSeconds (mLightFlashingInterval);
				leftSeconds -= mLightFlashingInterval;
			}
		}
	}

	void ShowCurrentFreeSpinCollectionIcons ()
	{
		if (FreeSpinSprites != null && FreeSpinSprites.Length > 0) {
			for (int i = 0; i < GamePlayer.Instance.GetFreeSpinResult ().GetTotalLightsCollected (); i++) {
				FreeSpinSprites [i].gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Reads the collected total, so it must run before ResetTotalLightsCollected, as InitFreeSpin
	/// orders it; otherwise no lights would be hidden.
	/// </summary>
	void ResetFreeSpinLights ()
	{
		if (FreeSpinSprites != null && FreeSpinSprites.Length > 0) {
			for (int i = 0; i < SpinResult.Instance.GetTotalFreeSpinLightsCollected (); i++) {
				FreeSpinSprites [i].gameObject.SetActive (false);
			}
		}
	}
	#endregion

	#region credits
	public int GetTotalFreeSpinCredits ()
	{
		return TotalFreeSpinCredits;
	}

	public void AddFreeSpinCredits (int wonCredits)
	{
		TotalFreeSpinCredits += wonCredits;
	}

	public void ResetFreeSpinTotalWin ()
	{
		TotalFreeSpinCredits = 0;
	}

	public void ResetFreeSpinPlayLabel ()
	{
		Instance.FreeSpinPlayCount.text = "10";
	}
	#endregion

	#region free spin flow
	/// <summary>
	/// Fades the highlight in per frame: alpha moves 12% of the way to 1 each frame, giving 1 -
	/// 0.88^n, so it passes 0.99 after about 37 frames. The duration therefore depends on frame
	/// rate.
	/// </summary>
	IEnumerator PlayStartFreeSpinAnimation ()
	{
		HighlightVine.gameObject.SetActive (true);
		HighlightVine.color = new Color (HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, 0f);
		HighlightBgFrame.color = new Color (HighlightBgFrame.color.r, HighlightBgFrame.color.g, HighlightBgFrame.color.b, 0f);
		yield return null;

		while (true) {
			HighlightVine.color = new Color (HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp (HighlightVine.color.a, 1f, mFreeSpinTransitionTime));
			// The frame's alpha is derived from the vine's alpha, so it trails the vine by one
			// step.
			HighlightBgFrame.color = new Color (HighlightBgFrame.color.r, HighlightBgFrame.color.g, HighlightBgFrame.color.b, Mathf.Lerp (HighlightVine.color.a, 1f, mFreeSpinTransitionTime));
			yield return null;
			if (HighlightVine.color.a > 0.99) {
				break;
			}
		}
		StopCoroutine ("PlayStartFreeSpinAnimation");
	}

	/// <summary>
	/// Mirror of the fade-in toward 0. Once alpha drops below 0.01, it deactivates both highlight
	/// objects.
	/// </summary>
	IEnumerator PlayEndFreeSpinAnimation ()
	{

		while (true) {
			HighlightVine.color = new Color (HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp (HighlightVine.color.a, 0f, mFreeSpinTransitionTime));
			HighlightBgFrame.color = new Color (HighlightBgFrame.color.r, HighlightBgFrame.color.g, HighlightBgFrame.color.b, Mathf.Lerp (HighlightVine.color.a, 0f, mFreeSpinTransitionTime));
			yield return null;
			if (HighlightVine.color.a < 0.01) {
				break;
			}
		}
		HighlightVine.gameObject.SetActive (false);
		HighlightBgFrame.gameObject.SetActive (false);
		StopCoroutine ("PlayEndFreeSpinAnimation");
	}

	public IEnumerator ShareFreeSpinResult ()
	{
		// With a loaded, non-empty invitable friend list, opens the invite panel and waits while
		// it is Showing. Otherwise it posts a feed story with the round total and waits for the
		// close button to clear the flag.
		if (FacebookUserProfile.IsInvitableFriendListGot && FacebookUserProfile.InvitableFriendList.Any ()) {
			GAEventHelper.InviteEntryPoint_Type = GAEventHelper.InviteEntryPoint.Freespin.ToString ();
			InviteFriendUIManager.Instance.ShowInviteFriendPanel (null);
			while (InviteFriendUIManager.Instance.mInviteFriendWindowState == InviteFriendUIManager.InviteFriendWindow.Showing) {
				yield return null;
			}
		} else {
			FacebookUIHelper helper = FacebookUIHelper.Instance;
			string message = string.Format ("You have won {0} chips from freespin.", Global.ConvertToStringWithComma (TotalFreeSpinCredits));
			string link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=zenteliofeed&fbid=" + FacebookUserProfile.ID;
			helper.FeedAsync (false, FeedType.FreeSpin, message, "SHARE", null, null, null, 0, string.Empty, link,
				"First 5 clickers get 1,000 chips!", "First 5 clickers get 1,000 chips!",
				"I just won free spins! Click to get some of your own!",
				"https://www.zenteliointeractive.example/facebook/postpicture/150x150/Free Spin.png",
				string.Empty, string.Empty, string.Empty, string.Empty, null);
			while (isFreeSpinSharePopUpVisible) {
				yield return null;
			}
		}
		StopCoroutine ("ShareFreeSpinResult");
	}

	/// <summary>
	/// Sets up a round: shows the message, restarts the fade-in by name so it can later be stopped
	/// by name, shows the count, and flashes the collected lights. Only then does it clear the
	/// lights, the credit total and the collected count.
	/// </summary>
	public IEnumerator InitFreeSpin ()
	{
		FreeSpinMessageLabel.SetActive (true);
		StopCoroutine ("PlayStartFreeSpinAnimation");
		StartCoroutine ("PlayStartFreeSpinAnimation");
		UpdateFreeSpinCount (countRemaining);
		yield return StartCoroutine (FlashFreeSpinLights ());
		ResetFreeSpinLights ();
		ResetFreeSpinTotalWin ();
		GamePlayer.Instance.GetFreeSpinResult ().ResetTotalLightsCollected ();
	}

	/// <summary>
	/// Shows the win panel and sets the flag, then blocks until ClickHandler clears it through the
	/// close button. The share button can run in the meantime. Afterwards it hides the panels,
	/// resets the total and label, and fades the highlight out.
	/// </summary>
	public IEnumerator ShowFreeSpinResult ()
	{
		GAEventHelper.CreateGAEvent (GAEvent.FacebookPost.Post1_DialogShown, "Freespin");
		FreeSpinPanel.SetActive (true);
		FreeSpinTotalWinCredits.text = string.Format ("Congratulations! You won {0} from free spins.", Global.ConvertToString (TotalFreeSpinCredits.ToString ()));
		FreeSpinCloseButton.SetActive (true);
		SoundManager.Instance.PlaySound (Sound.LevelUpStart, false, -1f);
		GameWinPanel.instance.PlayFireworksWithoutBtnAndCredits ();
		SoundManager.Instance.StartCelebrationPopUpMusic ();

		isFreeSpinSharePopUpVisible = true;
		while (isFreeSpinSharePopUpVisible) {
			yield return null;
		}

		GameWinPanel.instance.StopFireworksWithoutBtnAndCredits ();
		DownMenu.Instance.BonusGameRewardInfo.SetActive (false);
		DownMenu.Instance.freeSpinPanel.SetActive (false);
		DownMenu.Instance.SetFreeSpinBtnVisible (false);
		DownMenu.Instance.myTottalBetTxt.gameObject.SetActive (true);
		ResetFreeSpinTotalWin ();
		ResetFreeSpinPlayLabel ();
		FreeSpinPanel.SetActive (false);
		StartCoroutine ("PlayEndFreeSpinAnimation");
		SoundManager.Instance.EndCelebrationPopUpMusic ();
	}

	public void EndFreeSpin ()
	{
		inFreeSpin = false;
	}

	public bool NeedToPlayFreeSpin ()
	{
		return countRemaining > 0;
	}

	public int GetCountRemaining ()
	{
		return countRemaining;
	}

	public void UpdateFreeSpinCount (int freeCount)
	{
		FreeSpinPlayCount.text = freeCount.ToString ();
	}

	public bool isFirstFreeSpin ()
	{
		return isWhenTriggered;
	}

	public bool IsInFreeSpin ()
	{
		return inFreeSpin;
	}

	public bool IsLastFreeSpin ()
	{
		return isLastFreeSpin;
	}

	/// <summary>
	/// During a round, extra spins stack and the label refreshes immediately. Otherwise the count
	/// is replaced and the round is marked as newly triggered; InitFreeSpin shows the count later.
	/// </summary>
	public void AddFreeSpins (int count)
	{
		if (IsInFreeSpin ()) {
			countRemaining += count;
			UpdateFreeSpinCount (countRemaining);
		} else {
			isWhenTriggered = true;
			countRemaining = count;
		}
	}

	void RegistListener ()
	{
		UIEventListener.Get (FreeSpinButton).onClick = ClickHandler;
		UIEventListener.Get (FreeSpinCloseButton).onClick = ClickHandler;
	}

	/// <summary>
	/// The share coroutine is stopped before restarting, so repeated clicks never leave two shares
	/// waiting at once.
	/// </summary>
	void ClickHandler (GameObject button)
	{
		if (button == FreeSpinButton) {
			StopCoroutine ("ShareFreeSpinResult");
			StartCoroutine ("ShareFreeSpinResult");
		} else if (button == FreeSpinCloseButton) {
			isFreeSpinSharePopUpVisible = false;
		}
	}

	public IEnumerator PlayFreeSpin ()
	{
		Debug.Log ("leftFreeSpinTimes = " + countRemaining);
		// The intro runs only on the first spin of a round. If a bonus game is being played, the
		// tips window is skipped and that flag is cleared.
		if (isFirstFreeSpin ()) {
			if (!isPlayingBonusGame) {
				while (PopupWindowManager.Instance.IsPopupWindowShowing) {
					yield return null;
				}
				SoundManager.Instance.StartCelebrationPopUpMusic ();
				BonusGameTipsWindow.Instance.ShowBonusGameTipsWindows (BonusGameType.BONUS_FREESPINS);
				while (BonusGameTipsWindow.Instance.isBonusGameWindowShowing) {
					yield return null;
				}
				SoundManager.Instance.EndCelebrationPopUpMusic ();
			}
			isPlayingBonusGame = false;
			yield return StartCoroutine (InitFreeSpin ());
			FreeSpinPanel.SetActive (false);
		}

		HighlightBgFrame.gameObject.SetActive (true);
		isWhenTriggered = false;

		// With countRemaining 1: isLastFreeSpin becomes true, the count drops to 0, the label
		// shows 0, and the spin is fired. Without a callback, no spin is consumed.
		if (countRemaining > 0 && spinBtnClick != null) {
			inFreeSpin = true;
			UpdateFreeSpinCount (countRemaining - 1);
			isLastFreeSpin = countRemaining == 1;
			countRemaining--;
			UpdateFreeSpinCount (countRemaining);
			spinBtnClick (true);
		}
		yield return null;
	}
	#endregion
}
