/*
 * Plays the King and Puppy sprite animations on a fixed 30-ticks-per-second clock. Update adds up
 * real time and calls UpdateAnimation, which steps through the frame arrays that FramesInfo
 * supplies for each character. PlayAnimation filters each request through AnimationClipPriority,
 * then hands it to StartAnimation. StartAnimation picks the frames, the completion handler and the
 * atlas, and pauses playback while an atlas loads asynchronously. When the King's frames run out,
 * StopAnimation clears the current clip and fires the caller's one-shot callback, then the clip's
 * own handler, which usually chains into the next clip. Separate flows run the King around the
 * screen in TweenPosition legs, move him along an arc to a symbol icon, and loop a strike-back
 * preview.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour: Awake stores the live component in Instance, so other managers and this
/// class's own deferred callbacks reach it through AnimationManager.Instance.
/// </summary>
public class AnimationManager : MonoBehaviour {
	/// <summary>
	/// Returned by GetPuppyHealthState, which leaves the mapping from a numeric health mark to
	/// these states to PuppyTricksHelper.
	/// </summary>
	public enum PuppyHealthState {
		Happy,
		Hungry,
		VeryHungry,
		Sad,
		Starving
	}

	/// <summary>
	/// Sets both the Update tick length (1/30 ≈ 0.0333 s) and the frame-to-seconds rate of the
	/// preview, where 15 frames last 0.5 s.
	/// </summary>
	public const int FPS = 30; //帧率
	private Vector3 mKingDefaultUISpritePosition = new Vector3(-640f, 145f); //初始化Kingd的位置
	private Vector3 mKingDefaultFeatherDustPosition = new Vector3(-676f, 200f); //初始化mKingDefaultFeatherDustPosition的位置
	private Vector3 mKingRootPosition = new Vector3(-676f, 116f); //KingRoot的初始位置
	/// <summary>
	/// Number of random legs the King runs before his final leg home. GameWin also uses it as a
	/// 1-in-10 chance, since Random.Range(0, 10) with int arguments returns 0..9.
	/// </summary>
	private const int mKingRandomRunCount = 10; //mKingRandomRunCount
	private Vector3 mPuppyDefaultSprite2DPosition = new Vector3(-667f, 130f); //狗的默认的位置
	/// <summary>
	/// Indexed by the achieved episode, clamped to the last index 10: episode 3 gives 80 and
	/// episode 15 gives 10240. Outside MainGame index 0 is used, giving 20.
	/// </summary>
	private int[] mKingCatchedBonusCredits = new int[]{ 20, 20, 40, 80, 160, 320, 640, 1280, 2560, 5120, 10240};
	/// <summary>
	/// Wait in seconds between random-run legs. It has the same 11-entry, episode-clamped indexing
	/// as the bonus credits, so it ranges from 0.7 s down to 0.3 s.
	/// </summary>
	private float[] mKingRandomRunWaitTime = new float[] { 0.7f, 0.7f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.3f, 0.3f, 0.3f };
	private const int mKingStrikeBackHitCount = 3;
	public static AnimationManager Instance;
	public GameObject King; //大亨的shuassprite
	public GameObject Puppy; //小狗

	public GameObject KingAnimInPreview;
	public GameObject KingRoot; //KingRoot对象
	public UIAtlas KingRunBackAtlas;
	public UIAtlas PuppySatateAtlas;

	/// <summary>
	/// Set by StartAnimation to the clip it starts. OnStrikeBackCompleted reads it to learn which
	/// strike just ended.
	/// </summary>
	private AnimClip mPreviousAnimationClip = AnimClip.None; //前一个动画状态
	/// <summary>
	/// Time carried between ticks; Update subtracts one tick length from it each time it crosses
	/// that length.
	/// </summary>
	private float mDelta; //间隔
	private string[] mKingRandomRunWords = new string[] { "You'll never catch me!", "You can't catch me!", "Catch me! Catch me! HAHAHA!", "Can you follow my speed?" };
	private UIAtlas Level1IconAnmationAtlas;
	/// <summary>
	/// The clip now playing, or None. PlayAnimation drops requests equal to it, and StopAnimation
	/// ignores stops naming any other clip.
	/// </summary>
	public AnimClip mAnimationClip;
	private FramesInfo mFramesInfo;
	/// <summary>
	/// A track counts as finished when this is null or its index equals the array length.
	/// </summary>
	private Frame[] mCurrentKingFramesInfo; //当前大亨Frame数组
	private Frame[] mCurrentPuppyFramesInfo; //当前小狗Frame数组
	/// <summary>
	/// Gates all frame advancement in Update. Start sets it, so nothing plays until some
	/// StartAnimation path calls ResumeAnimation.
	/// </summary>
	private bool mIsPause = false;
	/// <summary>
	/// Pauses only the King track, for example while a speech bubble waits for ResumeKingAnim; the
	/// Puppy track keeps running.
	/// </summary>
	private bool mIsPauseKingAnim;
	/// <summary>
	/// Makes the attack sound play at most once per clip run. UpdateAnimation clears it when the
	/// King's frames end.
	/// </summary>
	private bool mIsPlayingCurrentAnim = false;
	private int mCurrentKingFrameIndex; //当前大亨Frame数
	private int mCurrentPuppyFrameIndex; //当前小狗Frame数

	/// <summary>
	/// One-shot callback from the last accepted PlayAnimation call; StopAnimation invokes it and
	/// then sets it to null.
	/// </summary>
	private Action mOnTargetAnimationFinished; //结束执行后要执行的方法
	/// <summary>
	/// Per-clip handler set in StartAnimation and not cleared after it runs. Clips with no case in
	/// that switch, such as KingRunBack, keep the handler the previous clip set.
	/// </summary>
	private Action mOnAnimationCompleted; //Action对象

	private UISprite[] winningSpriteGroup;


	private string mAnimationAtalsName;
	/// <summary>
	/// Set by PlayKingsRemarks when the idle frame is 33–40; OnKingPuppyIdleAnimationFinished
	/// consumes it to start GameWin after the idle ends.
	/// </summary>
	private bool mNeedPlayGameWinAfterKingRunBack = false;
	private UISprite mKingUISprite;
	private SpriteRenderer mDefaultSprite2D;
	private UISprite mPuppyUISprite;
	/// <summary>
	/// Selects both the caught clip and the strike clip through the two mapping methods below.
	/// </summary>
	private Global.StrikeType mStrikeType = Global.StrikeType.DuctTape;  //枚举Global.StrikeType
	private UIAtlas mStrickBackAtlas; //预制对象UIAtlas
	/// <summary>
	/// Assigned only when an async atlas load is accepted; DestroyPreviousAnimationResource unloads
	/// it once a clip needs a different atlas.
	/// </summary>
	private string mPreviousAtlasName = string.Empty;
	/// <summary>
	/// Name of the atlas loaded for the preview; LoadUIAtlas skips loading when the requested name
	/// equals it.
	/// </summary>
	public string mStrickBackAtlasName;
	[SerializeField]
	private UIAtlas mKingPuppyUIAtlas; //UIAtlas对象

	/// <summary>
	/// Receives the bonus credits computed by GetKingCatchedBonusCredits when a strike-back clip
	/// completes.
	/// </summary>
	public Action<int> mOnStrikeBackKingGameFinished; //Action对象
	private bool mIsHelpFriendStrikeBackKing;

	/// <summary>
	/// Set on a click so that a pending leg timer in OnKingRandomRunFinished does not start another
	/// leg; cleared when the caught clip completes.
	/// </summary>
	private bool mIsKingRandomRunClicked;
	/// <summary>
	/// Counts down 10..0 over the random legs. -1 marks the final leg home as in flight, and
	/// landing resets it to 10.
	/// </summary>
	private int mCurrentKingRandomRunCount = mKingRandomRunCount; //当前随机数
	private int mCurrentKingStrikeBackHitCount;

	private bool isFinishedFreeSpinOrAutoSpin = false;

	private PuppyHealthState mPuppyHealthState; //枚举PuppyHealthState

	private UIAtlas mStrikeKingAtlas; //预制对象UIAtlas
	private UIAtlas mKingRandomRunAtlas;

	public bool isPlayingIconsAnimation = false;
	private bool shouldPlayStrikeAnimation = false;

	/// <summary>
	/// Captured in Start so RestorePanelDefaultDepth can undo SetPanelDepth.
	/// </summary>
	private int mDefaultPanelDepth;

	void Awake() {
		// Awake runs before any Start, so other objects may use Instance from their own Start.
		Instance = this;
	}

	// Use this for initialization ...
	void Start () {
		// Start needs a UIPanel on this object and UISprites on King and Puppy.
		mDefaultPanelDepth = GetComponent<UIPanel> ().depth; //默认PannelDepth
		mKingUISprite = King.GetComponent<UISprite>(); //mKingUISprite
		mPuppyUISprite = Puppy.GetComponent<UISprite>();
		// Routes King clicks to ClickHandler, which begins the catch sequence.
		RegistListner(); //监听方法

		KingRoot.SetActive(true); //设置KingRoot为true
		KingRoot.transform.localPosition = mKingRootPosition; //设置初始位置
		mKingUISprite.spriteName = string.Empty; //该控件的名字
		mIsPause = true;
		// mFramesInfo is dereferenced by every StartAnimation, so no animation may be requested
		// before Start has run.
		mFramesInfo = new FramesInfo(this); //初始化FramesInfo
		mAnimationClip = AnimClip.None; //动画的初始化状态为AnimClip.None
	}

	// ... and then update each frame
	void Update () {
		if (Application.isPlaying) {
			// Only one tick is consumed per Update. At 60 rendered fps two frames of about 0.0167
			// s push mDelta past 0.0333 and fire one tick. After a 0.1 s hitch, the leftover 0.067
			// s yields further ticks on later Updates.
			mDelta += RealTime.deltaTime; //成正比 deltaTime每一帧的间隔时间
			float fpsSeconds = 1.0f / AnimationManager.FPS; //成反比
			if (mDelta > fpsSeconds) {
				// FPS is a positive constant, so the subtracting branch is taken; the zero
				// fallback only matters for a non-positive rate.
				mDelta = (fpsSeconds > 0.0f) ? mDelta - fpsSeconds : 0.0f;
				if (!mIsPause) {
					UpdateAnimation();
				}
			}
		}
	}

	/// <summary>
	/// Set panel depth.
	/// </summary>
	public void SetPanelDepth(int depth) {
		GetComponent<UIPanel> ().depth = depth;
	}

	public void RestorePanelDefaultDepth() {
		GetComponent<UIPanel> ().depth = mDefaultPanelDepth;
	}

	private void PauseKingAnim() {
		mIsPauseKingAnim = true;
	}

	private void ResumeKingAnim() {
		mIsPauseKingAnim = false;
	}

	/// <summary>
	/// Updates the animation. Indecating what animation would play
	/// </summary>
	/// 
	private void UpdateAnimation() {
		// Advances one tick. Which tracks run, and when the clip counts as finished, depends on
		// the current clip.
		bool isKingAnimationFinished = false;
		bool isPuppyAnimationFinished = false;
		switch (mAnimationClip) {
		case AnimClip.None:
			break;
		// In the greeting the Puppy loops (its index returns to 0) and the King's track alone
		// decides when the clip ends.
		case AnimClip.LevelGreeting:
			isPuppyAnimationFinished = UpdatePuppyAnimation();
			if (!mIsPauseKingAnim) {
				isKingAnimationFinished = UpdateKingAnimation();
			}

			if (isPuppyAnimationFinished) {
				mCurrentPuppyFrameIndex = 0;
			}
			if (isKingAnimationFinished) {
				//play KingPuppyIdle now
				mIsPlayingCurrentAnim = false;
				// The flag is cleared before StopAnimation so a following clip's first bubble can
				// play the attack sound again.
				StopAnimation(mAnimationClip);
			}
			break;
		// A finished track keeps returning true while its index stays at its length, so the first
		// track to end waits here for the other.
		case AnimClip.KingPuppyIdle:
			isPuppyAnimationFinished = UpdatePuppyAnimation();
			if (!mIsPauseKingAnim) {
				isKingAnimationFinished = UpdateKingAnimation();
			}

			if (isKingAnimationFinished && isPuppyAnimationFinished) {
				mIsPlayingCurrentAnim = false;
				StopAnimation(mAnimationClip);
			}
			break;
		// Every other clip is King-only.
		default:
			if (!mIsPauseKingAnim) {
				isKingAnimationFinished = UpdateKingAnimation();
			}
			if (isKingAnimationFinished) {
				mIsPlayingCurrentAnim = false;
				StopAnimation(mAnimationClip);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the current King frame until Frame.UpdateDuration reports it expired, then advances.
	/// Frames named "King Root", or any frame while the King's atlas is not the clip's atlas (such
	/// as during a pending load), show the KingRoot object with a blank sprite instead.
	/// </summary>
	private bool UpdateKingAnimation() {
		bool isKingAnimationFinished = false;
		if (mCurrentKingFramesInfo == null || mCurrentKingFrameIndex == mCurrentKingFramesInfo.Length) {
			isKingAnimationFinished = true;
		} else {
			Frame frame = mCurrentKingFramesInfo [mCurrentKingFrameIndex];
			if (frame.SpriteName.Equals("King Root")) {
				KingRoot.SetActive(true);
				mKingUISprite.spriteName = null;
			} else if (!mKingUISprite.atlas.name.Equals(GetAtlasName(mAnimationClip))) {
				KingRoot.SetActive(true);
				mKingUISprite.spriteName = null;
			} else {
				KingRoot.SetActive(false);
				mKingUISprite.spriteName = frame.SpriteName;
			}

			// The bubble and frame action run once, after the index advances, so an action that
			// restarts a clip can reset the index without it being bumped again.
			if (frame.UpdateDuration()) {
				mCurrentKingFrameIndex++;
				ShowKingBubble(frame);
				frame.ExecuteAction();
			}
		}
		return isKingAnimationFinished;
	}

	/// <summary>
	/// Same stepping as the King track, without the atlas check or bubbles.
	/// </summary>
	private bool UpdatePuppyAnimation() {
		bool isPuppyAnimationFinished = false;
		if (mCurrentPuppyFramesInfo == null || mCurrentPuppyFrameIndex == mCurrentPuppyFramesInfo.Length) {
			isPuppyAnimationFinished = true;
		} else {
			Frame frame = mCurrentPuppyFramesInfo[mCurrentPuppyFrameIndex];
			mPuppyUISprite.spriteName = frame.SpriteName;
			if (frame.UpdateDuration()) {
				mCurrentPuppyFrameIndex++;
				frame.ExecuteAction();
			}
		}
		return isPuppyAnimationFinished;
	}

	/// <summary>
	/// True for the ten level-specific clips, the same set handled together in PlayAnimation,
	/// StartAnimation and UpdateKingSpriteType.
	/// </summary>
	private bool isLevelSpecific(AnimClip animClip) {
		if(animClip == AnimClip.KingsCasino_FeatherDust ||
		   animClip == AnimClip.Hardship_Coin ||
		   animClip == AnimClip.BestFriends_Puppy ||
		   animClip == AnimClip.JungleForager_Banana ||
		   animClip == AnimClip.DeepOcean_Lobster ||
		   animClip == AnimClip.Pirates_Pirate ||
		   animClip == AnimClip.DreamFeast_TurkeyLeg ||
		   animClip == AnimClip.Millionaires_Trophy ||
		   animClip == AnimClip.BeachVacation_Ball ||
		   animClip == AnimClip.Revolution_Poster) {
			   return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// A frame can open a plain bubble and a symbol bubble. Each pauses the King track until
	/// BubbleManager calls ResumeKingAnim. An unfixed symbol bubble sits 150 left and 100 below the
	/// animated symbol, pointing left.
	/// </summary>
	private void ShowKingBubble(Frame frame) {
		if (!string.IsNullOrEmpty(frame.Words)) {
			PauseKingAnim();
			PlayKingAttackSound();
			BubbleManager.Instance.ShowKingBubble(frame.Words, ResumeKingAnim);
		}
		if (frame.HasSymbolWords) {
			string words = frame.GetSymbolWords(SpinResult.Instance.GetAnimatedSymbol()); //得到动画的符号
			if (!string.IsNullOrEmpty(words)) {
				PauseKingAnim();
				if (frame.IsSymbolWordsPositionFixed) {
					BubbleManager.Instance.ShowKingBubble(words, ResumeKingAnim);
				} else {
					BubbleManager.Instance.ShowKingBubble(words, ResumeKingAnim, SpinResult.Instance.GetAnimatedSymbolPosition() + new Vector3(-150f, -100f) , BubbleManager.Orientation.Left);
				}
			}
		}
	}

	/// <summary>
	/// 国王进攻的声音
	/// </summary>
	private void PlayKingAttackSound() {
		// Only LevelGreeting and GameWin have a sound, and the flag keeps it to once per clip run.
		if (!mIsPlayingCurrentAnim) {
			mIsPlayingCurrentAnim = true;
			switch (mAnimationClip) {
			case AnimClip.LevelGreeting:
			case AnimClip.GameWin:
				SoundManager.Instance.PlaySound(Sound.KingAttack);
				break;
			}
		}
	}
	/// <summary>
	/// 设置优先级
	/// </summary>
	/// <param name="sortingOrder">Sorting order.</param>
	private void SetSortingOrder(int sortingOrder) {
		// Keeps the panel and the King's bubble at the same sorting order.
		GetComponent<UIPanel>().sortingOrder = sortingOrder;
		BubbleManager.Instance.SetSortingOrder(sortingOrder);
	}
	//播放动画
	public void PlayAnimation(AnimClip animationClip, Action onAnimationFinished = null) {
		// The priority table returns the clip that should play. If that is the current clip the
		// request is dropped and its callback is not stored; otherwise the callback is stored
		// before the switch, even when a case ends up starting nothing.
		animationClip = AnimationClipPriority.Instance.CompareAnimation(mAnimationClip, animationClip);
		if (mAnimationClip == animationClip) {
			return;
		}

		mOnTargetAnimationFinished = onAnimationFinished;
      
		switch (animationClip) {
		case AnimClip.None:
			break;
		case AnimClip.LevelGreeting:
			PlayLevelGreetingAnimation();
			break;
		case AnimClip.GameWin:
			StartAnimation(AnimClip.GameWin);
			break;
		case AnimClip.KingPuppyIdle:
			// Idle starts only when no timeout, trick power or daily bonus is active, the win
			// panel is closed and the health animation is done. Starting it also stops the
			// run-to-icon coroutine.
			if (!Global.isPlayingKingTimeout && !Global.isPuppyTrickPowerActive && !Global.isDaliyBonusGame && Global.IsGameWinPanelClosed && Global.isHealthStateAnimationFinished) {
				StartAnimation(animationClip);
				StopLevelAnimation();
			}
			break;
		case AnimClip.KingRunBack:
		case AnimClip.KingsCasino_FeatherDust:
		case AnimClip.Hardship_Coin:
		case AnimClip.BestFriends_Puppy:
		case AnimClip.JungleForager_Banana:
		case AnimClip.DeepOcean_Lobster:
		case AnimClip.Pirates_Pirate:
		case AnimClip.DreamFeast_TurkeyLeg:
		case AnimClip.Millionaires_Trophy:
		case AnimClip.BeachVacation_Ball:
		case AnimClip.Revolution_Poster:
			// A nested PlayAnimation(KingPuppyStop) passes through the same priority check before
			// the requested clip starts.
			if (!Global.isPlayingKingTimeout) {
				PlayAnimation(AnimClip.KingPuppyStop);
				StartAnimation(animationClip);
			}

			break;
		// KingTimeout is not blocked by the timeout flag, since it is the clip that flag belongs
		// to.
		case AnimClip.KingTimeout:
			BubbleManager.Instance.HideKingBubble();
			StartAnimation(animationClip);
			break;
		// Caught clips start unconditionally because ClickHandler has already loaded their atlas.
		case AnimClip.StrikeBackWhackWhenCatched:
		case AnimClip.StrikeBackDuctTapeWhenCatched:
		case AnimClip.StrikeBackBigDogWhenCatched:
		case AnimClip.StrikeBackWaterBucketWhenCatched:
		case AnimClip.StrikeBackKetchupWhenCatched:
			StartAnimation(animationClip);
			break;
		case AnimClip.StrikeBackWhack:
		case AnimClip.StrikeBackDuctTape:
		case AnimClip.StrikeBackBigDog:
		case AnimClip.StrikeBackWaterBucket:
		case AnimClip.StrikeBackKetchup:
			if (!Global.isPlayingKingTimeout) {
				BubbleManager.Instance.HideKingBubble();
				StartAnimation(animationClip);
			}
			break;
		case AnimClip.KingRandomRun:
			StartAnimation(animationClip);
			break;
		default:
			break;
		}
	}

	//销毁以前的动态资源
	private void DestroyPreviousAnimationResource(AnimClip animationClip) {
		// Unloads the previously loaded atlas only when the new clip needs a differently named
		// one, so repeating a clip keeps its atlas resident.
		if (mPreviousAtlasName != GetAtlasName(animationClip)) {
			ResourcesManager.Instance.UnloadAtlas(mPreviousAtlasName);
		}
	}
	//动画结束事件处理
	private void OnLevelGreetingCompleted() {
		// Greeting and win both return to idle through PlayAnimation, so the idle gates and
		// priority still apply.
		PlayAnimation(AnimClip.KingPuppyIdle);
	}

	private void OnGameWinCompleted() {
		PlayAnimation(AnimClip.KingPuppyIdle);
	}

	private void OnLevelCompleted() {
		BubbleManager.Instance.HideKingBubble();
	}

	private void OnStrikeBackLoopIdleCompleted() {
		// Restarts the strike-back clip chosen by StrikeBackHelper while strikes remain; with none
		// left nothing starts and the clip stays None.
		if (StrikeBackHelper.CountRemaining > 0) {
			StartAnimation(StrikeBackHelper.Instance.GetAnimClip());
		}
	}

	private void OnStrikeBackWhenCatchedCompleted() {
		// Clears the click flag so later leg timers can fire again. The next leg starts only after
		// the random-run atlas has loaded.
		mIsKingRandomRunClicked = false;
		ResourcesManager.Instance.LoadAtlasAsync(GetAtlasName(AnimClip.KingRandomRun), false).ContinueWith((t)=>{
			mKingRandomRunAtlas = t.Result;
			StartAnimation(AnimClip.KingRandomRun);
		});
	}

	/// <summary>
	/// Stops idle (firing its handler), starts the timeout clip, then polls each frame while the
	/// bonus reward panel is shown. When it closes, the flag is cleared and idle is requested.
	/// </summary>
	private IEnumerator StartKingTimeoutAndStrikeLoop() {
		StopAnimation(AnimClip.KingPuppyIdle);
		PlayAnimation(AnimClip.KingTimeout);

		Global.isPlayingKingTimeout = true;
		while (true) {
			if (!DownMenu.Instance.BonusGameRewardInfo.activeSelf) {
				Global.isPlayingKingTimeout = false;
				PlayAnimation(AnimClip.KingPuppyIdle);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// During a timeout this only restarts KingTimeout. Otherwise it reports credits, hides the
	/// mask, builds the message texts, and outside the friend scene restarts the timeout polling
	/// loop.
	/// </summary>
	private void OnStrikeBackCompleted() {
		if (Global.isPlayingKingTimeout) {
			StartAnimation(AnimClip.KingTimeout);
			return;
		}

		FeedType feedType = FeedType.StrikeBigDog;
		string linkHref = string.Empty;
		// Holds the strike clip that just finished, because StartAnimation stores each clip it
		// starts and none ran in between.
		AnimClip mAnimClip = mPreviousAnimationClip;

		switch (mAnimClip) {
		case AnimClip.StrikeBackBigDog:
			feedType = FeedType.StrikeBigDog;
			linkHref = "https://www.casinogame.example/facebook/postpicture/1200x630/Scared.png";
			break;
		case AnimClip.StrikeBackDuctTape:
			feedType = FeedType.StrikeDuctTape;
			linkHref = "https://www.casinogame.example/facebook/postpicture/1200x630/Duct Tape.png";
			break;
		case AnimClip.StrikeBackWhack:
			feedType = FeedType.StrikeWhack;
			linkHref = "https://www.casinogame.example/facebook/postpicture/1200x630/Spank.png";
			break;
		case AnimClip.StrikeBackWaterBucket:
			feedType = FeedType.StrikeWaterBucket;
			linkHref = "https://www.casinogame.example/facebook/postpicture/1200x630/Water Bucket.png";
			break;
		case AnimClip.StrikeBackKetchup:
			feedType = FeedType.StrikeKetchup;
			linkHref = "https://www.casinogame.example/facebook/postpicture/1200x630/Splatter.png";
			break;
		default:
			break;
		}

		if (mOnStrikeBackKingGameFinished != null) {
			mOnStrikeBackKingGameFinished(GetKingCatchedBonusCredits ());
		}

		MaskManager.Instance.HideMask();
		string alertMessage = string.Empty;
		string holderDescription = string.Empty;
		if (SceneManager.TargetScene.SceneName.Equals ("StrikeBackKing")) {
			alertMessage = "I helped my friend by whacking the King! \nStart to enjoy my Casino!";
			// Credits come from index 0 of the table here, because GetKingCatchedBonusCredits only
			// uses the episode in MainGame.
			holderDescription = string.Format ("Friend xyz earned him {0} credits", GetKingCatchedBonusCredits ());
		} else {
			holderDescription = "You've {0} the King. \nNow he'll be quiet for awhile!";
			if(mAnimClip == AnimClip.StrikeBackWhack) {
				alertMessage = "I whacked the King!";
				holderDescription = string.Format (holderDescription, "whacked");
			} else if(mAnimClip == AnimClip.StrikeBackDuctTape) {
				alertMessage = "I duct taped the King!";
				holderDescription = string.Format (holderDescription, "duct taped");
			} else if (mAnimClip == AnimClip.StrikeBackBigDog) {
				alertMessage = "I launched the big dog at the King!";
				holderDescription = string.Format (holderDescription, "launched the big dog at");
			}
		}
		bool isHelpFriendStrikeKing = SceneManager.TargetScene.SceneName.Equals ("StrikeBackKing");
		Action onRewarded = () => {
			PopupWindowManager.Instance.CloseNormalPopupWindow();
			SceneManager.LoadScene (new Scene("Pre"));
		};
		Action<bool> onSelected = null;
		if (isHelpFriendStrikeKing) {
			onSelected = (bool result) => { 
				SceneManager.LoadScene (new Scene ("Pre"));
			};
		} else {
			// Both calls use the string form, so StopCoroutine by name can stop the earlier loop
			// and only one poll runs at a time.
			StopCoroutine("StartKingTimeoutAndStrikeLoop");
			StartCoroutine("StartKingTimeoutAndStrikeLoop");
		}
	}

	/// <summary>
	/// Sets the clip's completion handler, resets the King's frames, unloads an outdated atlas and
	/// records the clip, then picks an atlas path. The paths are a preassigned atlas, an atlas
	/// already loaded, the random-run atlas, an async load, or a fallback to idle. mAnimationClip
	/// is assigned last.
	/// </summary>
	private void StartAnimation(AnimClip animationClip) {
		KingRoot.SetActive(true);
		
		switch (animationClip) {
		case AnimClip.None:
			break;
		case AnimClip.GameWin:
			mKingUISprite.spriteName = string.Empty;
			BubbleManager.Instance.ResetKingBubblePosition();

			// One in ten wins flags the strike game as ready.
			if (UnityEngine.Random.Range(0, mKingRandomRunCount) == 0) {
				Global.ReadyToPlayStrikeGame = true;
			}
			mOnAnimationCompleted = OnGameWinCompleted;
			break;
		case AnimClip.KingPuppyIdle:
			mCurrentPuppyFrameIndex = 0;
			// Hides the separate puppy icon and restarts the idle puppy frames on the main Puppy
			// sprite.
			PuppyAnimationManager.Instance.PuppyAnimationIcon.GetComponent<UISprite>().enabled = false;
			mCurrentPuppyFramesInfo = mFramesInfo.GetPuppyIdelFramesInfo(AnimClip.KingPuppyIdle);
			mOnAnimationCompleted = OnKingPuppyIdleAnimationFinished;
			mPuppyUISprite.enabled = true;
			PuppyAnimationManager.Instance.StopPuppyAnimation();
			break;
		case AnimClip.KingsCasino_FeatherDust:
		case AnimClip.Hardship_Coin:
		case AnimClip.BestFriends_Puppy:
		case AnimClip.JungleForager_Banana:
		case AnimClip.DeepOcean_Lobster:
		case AnimClip.Pirates_Pirate:
		case AnimClip.DreamFeast_TurkeyLeg:
		case AnimClip.Millionaires_Trophy:
		case AnimClip.BeachVacation_Ball:
		case AnimClip.Revolution_Poster:
			mOnAnimationCompleted = OnLevelCompleted;
			break;
		case AnimClip.KingRandomRun:
			StartKingRandomRunAnimation();
			mOnAnimationCompleted = null; // the leg's end is its TweenPosition's OnKingRandomRunFinished
			break;
		case AnimClip.KingTimeout:
			mOnAnimationCompleted = OnStrikeBackLoopIdleCompleted;
			break;
		case AnimClip.StrikeBackWhackWhenCatched:
		case AnimClip.StrikeBackDuctTapeWhenCatched:
		case AnimClip.StrikeBackBigDogWhenCatched:
		case AnimClip.StrikeBackWaterBucketWhenCatched:
		case AnimClip.StrikeBackKetchupWhenCatched:
			mOnAnimationCompleted = OnStrikeBackWhenCatchedCompleted;
			break;
		case AnimClip.LevelGreeting:
			mCurrentPuppyFrameIndex = 0;
			mOnAnimationCompleted = OnLevelGreetingCompleted;
			break;
		case AnimClip.StrikeBackWhack:
		case AnimClip.StrikeBackDuctTape:
		case AnimClip.StrikeBackBigDog:
		case AnimClip.StrikeBackWaterBucket:
		case AnimClip.StrikeBackKetchup: 
			mOnAnimationCompleted = OnStrikeBackCompleted;
			break;
		default:
			break;
		}


		// King frames are fetched for every clip, including clips with no case above.
		mCurrentKingFrameIndex = 0;
		mCurrentKingFramesInfo = mFramesInfo.GetKingFramesInfo(animationClip); //得到对应King的动画框架

		DestroyPreviousAnimationResource(animationClip); 
		mPreviousAnimationClip = animationClip; //保存之前的动画类型

		// Idle uses the serialized KingPuppy atlas for both characters, so no load is needed.
		if (animationClip == AnimClip.KingPuppyIdle) {
			mKingUISprite.atlas = mKingPuppyUIAtlas;
			mPuppyUISprite.atlas = mKingPuppyUIAtlas;
			KingRoot.SetActive(false);
			ResumeKingAnim();
			ResumeAnimation();
			UpdateKingSpriteType<UISprite>(animationClip);

		} else if (animationClip == AnimClip.StrikeBackBigDogWhenCatched ||
			animationClip == AnimClip.StrikeBackDuctTapeWhenCatched ||
			animationClip == AnimClip.StrikeBackKetchupWhenCatched ||
			animationClip == AnimClip.StrikeBackWhackWhenCatched ||
			animationClip == AnimClip.StrikeBackWaterBucketWhenCatched) {
			mKingUISprite.atlas = mStrikeKingAtlas;
			KingRoot.SetActive(false);
			ResumeKingAnim();
			ResumeAnimation();
			UpdateKingSpriteType<UISprite>(animationClip);
			// Caught clips draw at sorting order 4, the same order the random run uses.
			SetSortingOrder(4);     

		} else if (animationClip == AnimClip.KingRunBack) {
			mKingUISprite.atlas = KingRunBackAtlas;
			KingRoot.SetActive(false);
			ResumeKingAnim();
			ResumeAnimation();
			UpdateKingSpriteType<UISprite>(animationClip);
      } else {
          // For GameWin this name depends on the spin result and the win animation index.
          string atlasName = GetAtlasName(animationClip);

			if (animationClip == AnimClip.LevelGreeting) {
				mPuppyUISprite.atlas = PuppySatateAtlas;
			}

		// When the needed atlas is already on the sprite, playback resumes at once and the sprite
		// layout is left as it was.
		if (mKingUISprite.atlas != null && atlasName.Equals(mKingUISprite.atlas.name))  {
              ResumeKingAnim();
              ResumeAnimation(); 
          } 
          else if (animationClip == AnimClip.KingRandomRun) {
              ResumeKingAnim();
              ResumeAnimation();
              mKingUISprite.atlas = mKingRandomRunAtlas;
              KingRoot.SetActive(false);
              UpdateKingSpriteType<UISprite>(animationClip);
          }
          else if (ResourcesManager.Instance.IsResourceCached(atlasName + ".assetbundle") || !Global.IsWebPlayer) {
			// Both tracks stay paused until the load returns. The continuation applies the atlas
			// only if it still matches the current clip's atlas, so a load that finishes after
			// another clip has started is ignored.
			PauseAnimation(); 
			PauseKingAnim();
			ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith ((t)=>{
				if(t.Result.name.Equals(GetAtlasName(mAnimationClip))){
					mPreviousAtlasName = t.Result.name;
					mKingUISprite.atlas = t.Result;
					KingRoot.SetActive(false);
					ResumeKingAnim();
					ResumeAnimation(); 
					UpdateKingSpriteType<UISprite>(animationClip);
				}
			});
          } else{
              // Without a cached copy on the web player the clip is skipped and idle is requested
              // instead.
              Logger.Log("Animation atlas has not been downloaded from remote server, do not play the animation, atlas name: " + atlasName);
              PlayAnimation(AnimClip.KingPuppyIdle);
          }
      }
		mAnimationClip = animationClip;
	}

	public PuppyHealthState GetPuppyHealthState() {
		// Whole days are truncated: a feed 2.7 days ago gives 2 and a health mark of 3. After more
		// than five days the mark goes below zero.
		int daysSinceLastFeedOrHeal = (int)(System.DateTime.UtcNow - LocalUserAccount.GetInstance().LastTimePuppyFedOrHealed).TotalDays;
		int healthMark = 5 - daysSinceLastFeedOrHeal;  

		return PuppyTricksHelper.Instance.GetPuppyHealthStateFromHealthMark (healthMark);
	}

	/// <summary>
	/// Runs one leg unless a timeout is playing. The puppy is dimmed to half grey, the King's
	/// collider is off for the leg and a mask is shown. The tween starts from the King's current
	/// position; its duration gives a constant speed, and the facing follows the horizontal
	/// direction.
	/// </summary>
	private void StartKingRandomRunAnimation() {
		if (!Global.isPlayingKingTimeout) {

			SetSortingOrder(4);

			Puppy.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);

			BubbleManager.Instance.HideKingBubble();

			King.GetComponent<BoxCollider>().enabled = false;

			MaskManager.Instance.ShowMask(MaskManager.KingRandomRunTransparency);

			TweenPosition tweenPositionComponent = mKingUISprite.GetComponent<TweenPosition>();
			tweenPositionComponent.from = mKingUISprite.transform.localPosition;
			tweenPositionComponent.ResetToBeginning();

			// With no random legs left, the last leg goes home (or to the centre in the friend
			// scene), and -1 tells OnKingRandomRunFinished that it was the last.
			if (mCurrentKingRandomRunCount == 0) { 
				mCurrentKingRandomRunCount = -1; // for not available

				tweenPositionComponent.to = SceneManager.TargetScene.SceneName.Equals ("StrikeBackKing")
					? new Vector3 (0f, 0f) : new Vector3 (-644.62f, 195.5f);

			} else {
				// Random targets lie within x -760..844 and y -385..342, and the menu stays
				// disabled while legs remain.
				tweenPositionComponent.to = new Vector3(UnityEngine.Random.Range(-760f, 844f), UnityEngine.Random.Range(-385f, 342f));
				mCurrentKingRandomRunCount--;

				MenuHelper.EnableMenu(false);
			}

			tweenPositionComponent.duration = GetkingRandomRunTime(tweenPositionComponent.from, tweenPositionComponent.to);

			tweenPositionComponent.enabled = true;
			// 0 faces right when the target is further right, otherwise 1.
			int orientation = tweenPositionComponent.to.x > tweenPositionComponent.from.x ? 0 : 1;
			mFramesInfo.SetKingRandomRunOrientation(orientation);
		}
	}

	// The King sprite's TweenPosition finished a leg: he stands, tappable, for the wait time, then runs on; after the
	// last leg the strike-back clip ends the friend's game (StrikeBackKing) or he goes back to his idle (MainGame).
	public void OnKingRandomRunFinished() {
		// After the final leg the counter resets to 10. In the friend scene the strike clip plays
		// and the method returns before the collider is re-enabled.
		if (mCurrentKingRandomRunCount == -1) {
			mCurrentKingRandomRunCount = mKingRandomRunCount;
			if (SceneManager.TargetScene.SceneName.Equals ("StrikeBackKing")) {
				PlayAnimation(GetStrikeBackAnimClip(mStrikeType));
				return;
			}
			MenuHelper.EnableMenu(true);
			MaskManager.Instance.HideMask();
			StartAnimation(AnimClip.KingPuppyIdle);
		} else {
			int runCount = mCurrentKingRandomRunCount; // a catch that has ended has run the next leg already
			ExecuteTimer.ExecuteAfterSeconds(GetKingRandomRunWaitTime(), ()=> {
				if (!mIsKingRandomRunClicked && runCount == mCurrentKingRandomRunCount) {
					StartAnimation(AnimClip.KingRandomRun);
				}
			});
		}
		King.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Unlike StopAnimation, this clears the clip without firing either callback.
	/// </summary>
	public void StopAllAniamtion() {
		PauseAnimation();
		mAnimationClip = AnimClip.None;
		KingRoot.SetActive(true);
		mKingUISprite.spriteName = string.Empty;

	}

	public void StopAnimation(AnimClip animationClip) {
		// Stops naming another clip, or None, are ignored.
		if (mAnimationClip != animationClip || animationClip == AnimClip.None) { //判断动画是否相同，则返回
			return;
		}
		// mAnimationClip is None before the callbacks run, so a handler that requests the next
		// clip is not rejected as a repeat.
		PauseAnimation();
		mAnimationClip = AnimClip.None;
		if (mOnTargetAnimationFinished != null) {
			mOnTargetAnimationFinished();
			mOnTargetAnimationFinished = null;
		}
		if (mOnAnimationCompleted != null) {
			mOnAnimationCompleted();
		}
	}

	/// <summary>
	/// Maps a strike type to its caught clip; unmatched types keep the duct-tape clip.
	/// </summary>
	private AnimClip GetStrikeBackWhenCatchedAnimClip(Global.StrikeType strikeType) {
		AnimClip mAnimClip = AnimClip.StrikeBackDuctTapeWhenCatched;
		switch (strikeType) {
		case Global.StrikeType.DuctTape:
			mAnimClip = AnimClip.StrikeBackDuctTapeWhenCatched;
			break;
		case Global.StrikeType.BigDog:
			mAnimClip = AnimClip.StrikeBackBigDogWhenCatched;
			break;
		case Global.StrikeType.Whack:
			mAnimClip = AnimClip.StrikeBackWhackWhenCatched;
			break;
		case Global.StrikeType.KetchUp:
			mAnimClip = AnimClip.StrikeBackKetchupWhenCatched;
			break;
		case Global.StrikeType.WaterBucket:
			mAnimClip = AnimClip.StrikeBackWaterBucketWhenCatched;
			break;
		default:
			break;
		}
		return mAnimClip;
	}

	/// <summary>
	/// Same mapping to the strike clip itself, also defaulting to duct tape.
	/// </summary>
	private AnimClip GetStrikeBackAnimClip(Global.StrikeType strikeType) {
		AnimClip mAnimClip = AnimClip.StrikeBackDuctTape;
		switch (strikeType) {
		case Global.StrikeType.DuctTape:
			mAnimClip = AnimClip.StrikeBackDuctTape;
			break;
		case Global.StrikeType.BigDog:
			mAnimClip = AnimClip.StrikeBackBigDog;
			break;
		case Global.StrikeType.Whack:
			mAnimClip = AnimClip.StrikeBackWhack;
			break;
		case Global.StrikeType.KetchUp:
			mAnimClip = AnimClip.StrikeBackKetchup;
			break;
		case Global.StrikeType.WaterBucket:
			mAnimClip = AnimClip.StrikeBackWaterBucket;
			break;
		default:
			break;
		}
		return mAnimClip;
	}

	private int GetKingCatchedBonusCredits ()
	{
		int currentBonusCredit = mKingCatchedBonusCredits [0];
		if (SceneManager.TargetScene.SceneName.Equals ("MainGame")) {
			// The index is min(episode, 10): episode 4 gives 160.
			int bonusCreditsIndex = LevelUpManager.GetCurrentLevelProperties ().AchievedEpisode >= mKingCatchedBonusCredits.Length - 1 ? mKingCatchedBonusCredits.Length - 1 : LevelUpManager.GetCurrentLevelProperties ().AchievedEpisode;
			currentBonusCredit = mKingCatchedBonusCredits [bonusCreditsIndex];
		} 
		return currentBonusCredit;
	}

	// Get King Random Run Wait time
	private float GetKingRandomRunWaitTime() {
		float currentKingRandomRunWaitTime = mKingRandomRunWaitTime [0];
		if (SceneManager.TargetScene.SceneName.Equals ("MainGame")) {
			// Episode 4 gives 0.5 s; episode 10 and above give 0.3 s.
			int waitTimeIndex = LevelUpManager.GetCurrentLevelProperties().AchievedEpisode >= mKingRandomRunWaitTime.Length - 1 ? mKingRandomRunWaitTime.Length - 1 : LevelUpManager.GetCurrentLevelProperties().AchievedEpisode;
			currentKingRandomRunWaitTime = mKingRandomRunWaitTime [waitTimeIndex];
		}
		return currentKingRandomRunWaitTime;
	}

	/// <summary>
	/// A speed of 2100 units per second: from (0,0) to (630,840) is 1050 units, so the tween lasts
	/// 0.5 s.
	/// </summary>
	private float GetkingRandomRunTime(Vector3 from, Vector3 to) {
		float baseXDistance = to.x - from.x; //x的距离
		float baseYDistance = to.y - from.y; //y的距离
		float baseDistance = (float)Math.Sqrt(Mathf.Pow(baseXDistance, 2) + Mathf.Pow(baseYDistance, 2)); //Distance的距离
		const float baseTime = 2100; //基础时间; 
		return (baseDistance / baseTime);
	}

	/// <summary>
	/// Updates the position, scale and size of the King sprite for the given animation.
	/// </summary>
	/// <param name="animationState">Animation state.</param>
	private void UpdateKingSpriteType<T>(AnimClip animationState) where T : Component{
		// Acts only when King carries a component of type T that is a UISprite, as in every call
		// here. It then sets the position, scale and size for the clip's group. Caught and
		// run-back clips keep the King's current position, so a caught clip plays where he was
		// clicked.
		T spriteType = King.GetComponent<T>();
		if (spriteType as UISprite) {
			mKingUISprite.enabled = true;

			if (animationState == AnimClip.LevelGreeting) {
				King.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				King.transform.localPosition = new Vector3(-686f, 211f, 0f);
				mKingUISprite.width = 320;
				mKingUISprite.height = 327;
			}
			else if (animationState == AnimClip.KingPuppyIdle) {
				King.transform.localPosition = new Vector3(-676f, 115f, 0f);
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.width = 306;
				mKingUISprite.height = 398;
			} else if (animationState == AnimClip.KingsCasino_FeatherDust ||
				animationState == AnimClip.Hardship_Coin ||
				animationState == AnimClip.BestFriends_Puppy ||
				animationState == AnimClip.JungleForager_Banana ||
				animationState == AnimClip.DeepOcean_Lobster ||
				animationState == AnimClip.Pirates_Pirate ||
				animationState == AnimClip.DreamFeast_TurkeyLeg ||
				animationState == AnimClip.Millionaires_Trophy ||
				animationState == AnimClip.BeachVacation_Ball ||
				animationState == AnimClip.Revolution_Poster) {
				King.transform.localPosition = new Vector3(-645f, 193f, 0f);
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.width = 450;
				mKingUISprite.height = 375;
			} else if(animationState == AnimClip.KingRandomRun) {
				King.transform.localPosition = new Vector3(-644.62f, 195.5f);
				King.transform.localScale = new Vector3(1f, 1f, 1f);
				mKingUISprite.width = 434;
				mKingUISprite.height = 384;
			} else if (animationState == AnimClip.KingTimeout) {
				King.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
				// mKingUISprite sits on King, so this moves the same transform as King.transform.
				mKingUISprite.transform.localPosition = new Vector3(-676f, 196f, 0f);
				mKingUISprite.width = 366;
				mKingUISprite.height = 472;
			} else if (animationState == AnimClip.StrikeBackWhack ||
				animationState == AnimClip.StrikeBackBigDog ||
				animationState == AnimClip.StrikeBackWaterBucket ||
				animationState == AnimClip.StrikeBackDuctTape ||
				animationState == AnimClip.StrikeBackKetchup) {
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.transform.localPosition = new Vector3(-676f, 169f, 0f);
				mKingUISprite.width = 495;
				mKingUISprite.height = 472;
			} else if (animationState == AnimClip.StrikeBackWhackWhenCatched ||
				animationState == AnimClip.StrikeBackBigDogWhenCatched ||
				animationState == AnimClip.StrikeBackWaterBucketWhenCatched ||
				animationState == AnimClip.StrikeBackDuctTapeWhenCatched ||
				animationState == AnimClip.StrikeBackKetchupWhenCatched) {
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.width = 495;
				mKingUISprite.height = 472;
			} else if (animationState == AnimClip.KingRunBack) {
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.width = 306;
				mKingUISprite.height = 398;
			} else {
				King.transform.localPosition = mKingDefaultUISpritePosition;
				King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				mKingUISprite.width = 306;
				mKingUISprite.height = 472;
			}
		}
	}

	/// <summary>
	/// Clears the puppy sprite name. A SpriteRenderer puppy disables the UISprite and moves to the
	/// 2D default position at 1.5× scale.
	/// </summary>
	private void UpdatePuppySpriteType<T>(AnimClip animationState) where T : Component{
		T spriteType = Puppy.GetComponent<T>();
		mPuppyUISprite.spriteName = string.Empty;
		if (spriteType as UISprite) {
			mPuppyUISprite.enabled = true;
		} else if (spriteType as SpriteRenderer) {
			mPuppyUISprite.enabled = false;
			Puppy.transform.localPosition = mPuppyDefaultSprite2DPosition;
			Puppy.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		}
	}

	private void PauseAnimation() {
		mIsPause = true;
	}

	private void ResumeAnimation() {
		mIsPause = false;
	}

	public void PlayLevelGreetingAnimation () {
		// Outside free and auto spins it resets the bubble and plays the greeting, or the
		// strike-back clip when that power is active, plus the puppy's health animation. During
		// spins it goes straight to idle. StartAnimation is called directly, bypassing priority.
		if (!FreeSpinManager.Instance.IsInFreeSpin () && !AutoSpinManager.Instance.IsInAutoSpin ()) {
			BubbleManager.Instance.SetKingBubblePosition (new Vector3 (-667f, 130f));
			BubbleManager.Instance.ResetKingBubblePosition ();
			if (!Global.isStrikeBackPowerActive) {
				StartAnimation (AnimClip.LevelGreeting);
			} else {
				StartAnimation (StrikeBackHelper.Instance.GetAnimClip ());
			}
			if (!Global.isPuppyTrickPowerActive) {
				PuppyAnimationManager.Instance.StopPuppyAnimation ();
				PuppyAnimationManager.Instance.PlayPuppyHealthStateAnimation (AnimationManager.Instance.GetPuppyHealthState ());
			}
		} else {
			StartAnimation (AnimClip.KingPuppyIdle);
		}
	}

	/// <summary>
	/// These names are also the atlas bundle names; IsResourceCached checks them with
	/// ".assetbundle" appended. The greeting uses the current level, so level 3 gives
	/// "Level3Greetings". Clips without a case get an empty name.
	/// </summary>
	private string GetAtlasName(AnimClip animationClip) {
		switch (animationClip) {
		case AnimClip.LevelGreeting:
			return string.Format("Level{0}Greetings", LevelManager.Instance.CurrentLevel.Index);
		case AnimClip.KingPuppyIdle:
			return "KingPuppy";
		case AnimClip.KingsCasino_FeatherDust:
			return "Level1Animation";
		case AnimClip.Hardship_Coin:
			return "Level9Animation";
		case AnimClip.BestFriends_Puppy:
			return "Level3Animation";
		case AnimClip.JungleForager_Banana:
			return "Level2Animation";
		case AnimClip.DeepOcean_Lobster:
			return "Level4Animation";
		case AnimClip.Pirates_Pirate:
			return "Level5Animation";
		case AnimClip.DreamFeast_TurkeyLeg:
			return "Level6Animation";
		case AnimClip.Millionaires_Trophy:
			return "Level7Animation";
		case AnimClip.BeachVacation_Ball:
			return "Level8Animation";
		case AnimClip.Revolution_Poster:
			return "Level10Animation";
		case AnimClip.GameWin:
			return SpinResult.Instance.WinType.ToString() + mFramesInfo.GetGameWinAnimationIndex();
		case AnimClip.StrikeBackBigDog:
		case AnimClip.StrikeBackBigDogWhenCatched:
			return "StrikeBack_BigDog";
		case AnimClip.StrikeBackDuctTape:
		case AnimClip.StrikeBackDuctTapeWhenCatched:
			return "StrikeBack_DuctTape";
		case AnimClip.StrikeBackKetchup:
		case AnimClip.StrikeBackKetchupWhenCatched:
			return "StrikeBack_Ketchup";
		case AnimClip.StrikeBackWhack:
		case AnimClip.StrikeBackWhackWhenCatched:
			return "StrikeBack_Spank";
		case AnimClip.StrikeBackWaterBucket:
		case AnimClip.StrikeBackWaterBucketWhenCatched:
			return "StrikeBack_WaterBucket";
		case AnimClip.KingRandomRun:
			return "KingRandomRun";
		case AnimClip.KingTimeout:
			return "IdleLoop";
		case AnimClip.PuppyHappy:
		case AnimClip.PuppyHungry:
		case AnimClip.PuppySad:
		case AnimClip.PuppyStarving:
		case AnimClip.PuupyVeryHungry:
			return "puppy";
		default:
			return string.Empty;
		}
	}

	public void EnterMyCasino() {
		// The atlas reference is dropped before UnloadUnusedAssets so that atlas can be released;
		// the greeting then reloads what it needs.
		mKingUISprite.atlas = null;				//Unload Atlas
        Resources.UnloadUnusedAssets(); 		//Unload unused Assets and reload when needed
        System.GC.Collect();

		BubbleManager.Instance.HideKingBubble();
		MaskManager.Instance.HideMask();
		PlayAnimation(AnimClip.LevelGreeting);
	}

	private void PlayMainGameAnimation()
	{
		PlayAnimation(AnimClip.KingPuppyIdle, ()=>{});
	}

	/// <summary>
	/// Runs only when SpinResult says no King animation is needed. Idle frames 15–32 start the win
	/// at once, frames 33–40 defer it until idle ends, and other frames start it unless a timeout
	/// plays.
	/// </summary>
	public void PlayKingsRemarks() {
		mNeedPlayGameWinAfterKingRunBack = false;
		if (!SpinResult.Instance.NeedToPlayKingAnim()) {
			if (mAnimationClip == AnimClip.KingPuppyIdle) {
				int kingFrameIndex;
				// The characters after the first five of the sprite name are read as the frame
				// number, so the name must be at least five characters long.
				if (!int.TryParse(mKingUISprite.spriteName.Substring(5), out kingFrameIndex)) {
                    Logger.Log("Try parse king frame failed.");
					return;
				}
				if (kingFrameIndex >= 15 && kingFrameIndex <= 32) {
					PlayAnimation(AnimClip.GameWin, null);
				} else if (kingFrameIndex > 32 && kingFrameIndex <= 40) {
					mNeedPlayGameWinAfterKingRunBack = true;
				} else if (!Global.isPlayingKingTimeout) {
					PlayAnimation(AnimClip.GameWin, null);
				}
			} else {
				PlayAnimation(AnimClip.GameWin, null);
			}
		}
	}

	public void PlayPuppyHungryAnimation() {
	}

	/// <summary>
	/// Starts a deferred win, then on the next update clears the clip unless it is GameWin and
	/// notes whether this was the last free or auto spin.
	/// </summary>
	private void OnKingPuppyIdleAnimationFinished() {
		if (mNeedPlayGameWinAfterKingRunBack) {
			mNeedPlayGameWinAfterKingRunBack = false;
			StartAnimation(AnimClip.GameWin);
		}
		ExecuteTimer.ExecuteForNextUpdate(() => {
			if (mAnimationClip != AnimClip.GameWin) {
				mAnimationClip = AnimClip.None;
			}

			if (FreeSpinManager.Instance.IsInFreeSpin() || AutoSpinManager.Instance.IsInAutoSpin()) {
				if (FreeSpinManager.Instance.IsLastFreeSpin() || AutoSpinManager.Instance.IsLastAutoSpin()) {
					isFinishedFreeSpinOrAutoSpin = true;
				} else {
					isFinishedFreeSpinOrAutoSpin = false;
				}
			}
		});
	}

	protected void OnPuppyBark () {
		// Stopping before playing restarts the bark instead of layering it.
		SoundManager.Instance.StopSound(Sound.PuppyBark);
		SoundManager.Instance.PlaySound(Sound.PuppyBark);
	}

	void RegistListner(){ //监听King对象
		UIEventListener.Get (King).onClick = ClickHandler; 	//当点击King对象的时候执行ClickHandler方法。
	}

	/// <summary>
	/// Disables the collider against repeat clicks and loads the caught clip's atlas before playing
	/// that clip. The clicked flag is set at once, so a pending leg timer will not start another
	/// leg.
	/// </summary>
	void ClickHandler(GameObject gameObj){
		if (gameObj == King) {
			King.GetComponent<BoxCollider>().enabled=false;
			mCurrentKingStrikeBackHitCount++;
			ResourcesManager.Instance.LoadAtlasAsync(GetAtlasName(GetStrikeBackWhenCatchedAnimClip(mStrikeType)), false).ContinueWith((t)=>{
				mStrikeKingAtlas = t.Result;
				PlayAnimation(GetStrikeBackWhenCatchedAnimClip(mStrikeType));
			});
			mIsKingRandomRunClicked = true;
		}
	}

	public void LevelAnimation_KingRunToIcon()
	{
		// Both directions share one coroutine started by name, so StopLevelAnimation can stop
		// either.
		StartCoroutine("LevelAnimation_SetKingRunPosition_Coroutine",true);
	}
	public void LevelAnimation_KingRunBack()
	{
		StartCoroutine("LevelAnimation_SetKingRunPosition_Coroutine",false);
	}

	public void StopLevelAnimation()
	{
		StopCoroutine ("LevelAnimation_SetKingRunPosition_Coroutine");
	}

	public void WaitKingRunning()
	{
		PauseAnimation(); 
		// Playback stays paused for exactly the King's current tween duration.
		ExecuteTimer.ExecuteAfterSeconds (mKingUISprite.GetComponent<TweenPosition> ().duration, ()=> {
			ResumeKingAnim();
			ResumeAnimation(); 
		});
	}

	private IEnumerator LevelAnimation_SetKingRunPosition_Coroutine(bool right)
	{
		PauseAnimation(); 
		int wheelIndex = SpinResult.Instance.GetAnimatedWheelIndex ();
		int iconIndex = SpinResult.Instance.GetAnimatedIconIndex ();
		int currentPosition = 0;
		// Wheels 0–1 with icons 0–1 take 6 steps, other wheels below 4 take 7, and the rest take
		// 8. Steps run 0..totalFrame inclusive, one per rendered frame, and reversed for the run
		// back.
		int totalFrame = wheelIndex < 2 && iconIndex < 2 ? 6 : (wheelIndex < 4 ? 7 : 8);
		Vector3 targetPosition = SpinResult.Instance.GetAnimatedSymbolPosition ();
		while (true) {
			if (currentPosition <= totalFrame) {
				int currentPos = right ? currentPosition : totalFrame - currentPosition;
				SetKingFeatherDustRunPosition (targetPosition,totalFrame,currentPos);
				++currentPosition;
			} else {
				ResumeKingAnim();
				ResumeAnimation(); 
				break;
			}
			yield return null;
		}
	}

	void CorrectWebGLPosition(ref float toX, ref float toY) {

		// Only on WebGL: adds per-level offsets, then converts both values with UIRootPosition.
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			switch (LevelManager.Instance.CurrentLevel.Index) {
			case 1:
				toX += 20f;
				toY += 25f;
				break;
			case 2:
				toX += 80f;
				toY += 70f;
				break;
			

			case 4:
				toX += 80f;
				toY += 30;
				break;
			case 5:
				toX += 60f;
				break;
			case 6:
				toX += 100f;
				toY += 140f;
				break;
			case 7:
				toX += 10f;
				toY += 100f;
				break;
			case 8:
				toX += 60f;
				toY += 10f;
				break;
			case 10:
				toX += 70f;
				toY += 50f;
				break;
			default:
				break;
			}
			toX = UIRootPosition.GetWolrdUIRootPosition(toX);
			toY = UIRootPosition.GetWolrdUIRootPosition(toY);
		}
	}
	/// <summary>
	/// Moves the King along a circular arc of radius 900 from the fixed start point to the target.
	/// From chord length d, the central angle is θ = π − 2·acos(d/1800). Step k sits at chord
	/// 1800·sin(θk/(2n)) from the start. With d = 900 the angle is 60°, so six steps add 10° each.
	/// The chord must stay under 1800 units for acos to be defined.
	/// </summary>
	void SetKingFeatherDustRunPosition(Vector2 targetPosition,int totalFrame,int currentPosition)
	{
		float toX = 0f;
		float toY = 0f;
		float fromX = mKingDefaultFeatherDustPosition.x;
		float fromY = mKingDefaultFeatherDustPosition.y;
		// The target is the symbol position moved 127 left and 98 down, then moved by a per-level
		// offset.
		toX = targetPosition.x + (-127f); 
		toY = targetPosition.y + (-98f);

		switch (LevelManager.Instance.CurrentLevel.Index) {
		case 1:
			toX += 20f;
			toY += -25f;
			break;
		case 2:
			toX += 174f;
			toY += -120f;
			break;
		case 3:
			toX += 122f;
			toY += -198f;
			break;
		case 4:
			toX += 100f;
			toY += -150f;
			break;		
		case 5:
			toX += 100f;
			toY += -150f;
			break;
		case 6:
			toX += 180f;
			toY += -230f;
			break;
		case 7:
			toX += 80f;
			toY += -120f;
			break;
		case 8:
			toX += -35f;
			toY += -30f;
			break;
		case 9:
			toX += 80f;
			toY += 80f;
			break;		
		case 10:
			toX += 90f;
			toY += -60f;
			break;
		default:
			break;
		}

		float distance =
			Mathf.Sqrt (Mathf.Pow ((toX - fromX), 2) + Mathf.Pow ((toY - fromY), 2));

		float sinRandius = Mathf.Acos (distance / 2f / 900f);

		float frameRandius = Mathf.PI - sinRandius * 2;

		float l1 = Mathf.Atan (Mathf.Abs (toY - fromY) / Mathf.Abs (toX - fromX));
		float l2 = sinRandius - l1;

		float r = 1800 * Mathf.Sin (frameRandius / (totalFrame * 2) * (currentPosition));

		float currentRandius = (Mathf.PI - frameRandius / totalFrame * (currentPosition)) / 2f;
		float l3 = currentRandius - l2;

		float sinL3 = r * Mathf.Sin (l3);
		float cosL3 = r * Mathf.Cos (l3);

		float currentX = fromX + cosL3;
		float currentY = fromY - sinL3;

		// The last step snaps exactly onto the target, so rounding in the arc maths cannot leave
		// the King short.
		if (totalFrame == (currentPosition)) {
			currentX = toX;
			currentY = toY;
		}

		King.transform.localPosition = new Vector3 (currentX, currentY, 0f);
	}

	// Play Strickies Animation in Preview UI
	private IEnumerator PlayStrickBackAnimationInPreViewEnumerator(Global.StrikeType type) {
		// Waits until the strike type's atlas has loaded, then loops over its frames indefinitely.
		// Each frame shows for FrameTime/30 seconds and runs its function on entry, until a
		// StopCoroutine or StopAllCoroutines call ends it.
		Constants.AnimationDefinition strickyAnimation = Constants.STRICK_BACK_ANIMATION_DEFINITION [type];
		yield return StartCoroutine(LoadUIAtlas(strickyAnimation.Atlas));
		UISprite kingAnimInPreviewSprite = KingAnimInPreview.GetComponent<UISprite>();
		kingAnimInPreviewSprite.atlas = mStrickBackAtlas;
		kingAnimInPreviewSprite.enabled = true;
		while (true) {
			
			for (int i = 0; i < strickyAnimation.FramesGroup.Length; i++) {
				kingAnimInPreviewSprite.spriteName = strickyAnimation.FramesGroup [i].FrameName;
				float runningSeconds = ChangeFrameTimeToSeconds (strickyAnimation.FramesGroup [i].FrameTime);
				if (strickyAnimation.FramesGroup [i].FrameFunction != null) {
					strickyAnimation.FramesGroup [i].FrameFunction();                                                                  
				}
				yield return new WaitForSeconds(runningSeconds); 
			}
		}

	}
	//change frame time to secord
	private float ChangeFrameTimeToSeconds(int frame) {
		// 45 frames give 1.5 s.
		return frame / (float)FPS;
	}

	public void StopStrickBackAnimation() {
		// StopAllCoroutines also ends the timeout poll and the run-to-icon coroutine on this
		// behaviour.
		StopAllCoroutines();
		ResourcesManager.Instance.UnloadAtlas(mStrickBackAtlasName);
		mStrickBackAtlasName = string.Empty;
		mStrickBackAtlas = null;
	}

	private IEnumerator LoadUIAtlas(string atlasName, Action finishedAction = null) {
		// Loads only when the requested atlas differs from the one held, after unloading the old
		// one. It then polls each frame until the load completes; an equal name returns at once
		// and reuses the held atlas.
		if (mStrickBackAtlasName != atlasName) {
			ResourcesManager.Instance.UnloadAtlas(mStrickBackAtlasName);

			bool isWaitting = true;

			ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t)=>{
				mStrickBackAtlas = t.Result;
				mStrickBackAtlasName = atlasName;

				isWaitting = false;
			});

			while (true) {
				if (isWaitting == false) break;
				yield return null;
			}
		}
	}

	public void PlayStrickBackAnimationInPreView(Global.StrikeType type) {
		// Stopping first keeps only one preview loop running; the string form is what allows
		// StopCoroutine by name.
		StopCoroutine ("PlayStrickBackAnimationInPreViewEnumerator");
		StartCoroutine ("PlayStrickBackAnimationInPreViewEnumerator", type);
	}

	public void StopStrickBackAnimationInPreView() {
		StopCoroutine ("PlayStrickBackAnimationInPreViewEnumerator");
	}
}
