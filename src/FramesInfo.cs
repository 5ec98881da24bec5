/*
 * Builds every hard-coded sprite sequence for the king and puppy animations once, in the
 * constructor, and hands them out on request. Each sequence is a Frame array whose entries pair a
 * name with caption text, an integer and an optional callback. The callbacks start or stop sounds,
 * trigger icon interactions or call back into the AnimationManager. GetKingFramesInfo and the two
 * GetPuppyIdelFramesInfo overloads map an AnimClip or a puppy health state onto those arrays. Two
 * choices depend on state held here: the random-run list follows the orientation last passed to
 * SetKingRandomRunOrientation, and each game-win request draws a variant whose index
 * GetGameWinAnimationIndex later reports.
 */
using UnityEngine;
using System;

/// <summary>
/// Nothing in this class advances frames or reads the integers: it only builds arrays and chooses
/// among them. Every getter returns a field reference rather than a new array. The same Frame
/// objects are therefore shared by every play of a clip, and anything that edits a returned array
/// or its entries changes that clip for all later requests.
/// </summary>
public class FramesInfo {
	/// <summary>
	/// Only the builders read this field, and they run only from the constructor.
	/// SetKingRandomRunFramesInfo and the ten level run builders bind WaitKingRunning,
	/// LevelAnimation_KingRunToIcon and LevelAnimation_KingRunBack from it as callbacks. Those
	/// delegates stay tied to the manager instance passed to the constructor for the lifetime of
	/// this object.
	/// </summary>
	private AnimationManager mAnimationManager;
	
	/// <summary>
	/// Jagged array of ten greeting sequences: entry 0 uses Lvl_01 names and entry 9 uses Lvl_10
	/// names. GetKingFramesInfo picks an entry with CurrentLevel.Index minus one, so it relies on
	/// 1-based level indices from 1 to 10. Any other index throws IndexOutOfRangeException at
	/// lookup time instead of returning null.
	/// </summary>
	private Frame[][] mAllLevelGreetingFramesInfo;
	/// <summary>
	/// Single sequence returned for AnimClip.KingRunBack: King_35 through King_40, then King Root.
	/// The same King_35 to King_40 names also appear near the end of the king idle list, just
	/// before that list steps back through King_03, King_02 and King_01.
	/// </summary>
	private Frame[]   mAllKingRunBackFramesInfo;
	private Frame[]   mPuppyFramesEatingInfo;
	/// <summary>
	/// Puppy health-state sequences, filled by the SetPuppy*FramesInfo builders and returned by the
	/// GetPuppyIdelFramesInfo overload that takes a PuppyHealthState. Each of the five states
	/// handled there maps to exactly one of these fields, and the mapping is by field, not by
	/// position.
	/// </summary>
	private Frame[]   mPuppyFramesHappyInfo;
	private Frame[]   mPuppyFramesHungryInfo;
	private Frame[]   mPuppyFramesSadInfo;
	private Frame[]   mPuppyFramesStarvingInfo;
	private Frame[]   mPuppyFramesVeryHungryInfo;
	/// <summary>
	/// Idle lists for both characters, built together by SetKingPuppyIdelFramesInfo.
	/// AnimClip.KingPuppyIdle returns the puppy list from GetPuppyIdelFramesInfo and the king list
	/// from GetKingFramesInfo, so one clip value drives two separate sequences.
	/// </summary>
	private Frame[]   mKingIdelFrames;
	private Frame[]   mPuppyIdelFrames;
	/// <summary>
	/// One-entry lists holding each character's first idle name. GetPuppyIdelFramesInfo returns the
	/// puppy one for AnimClip.KingPuppyStop.
	/// </summary>
	private Frame[]   mKingStopFrames;
	private Frame[]   mPuppyStopFrames;
	// Level animation
	private Frame[]   mKC_KingRun_FramesInfo;
	private Frame[]   mHS_KingRun_FramesInfo;
	private Frame[]   mBF_KingRun_FramesInfo;
	private Frame[]   mJF_KingRun_FramesInfo;
	private Frame[]   mDO_KingRun_FramesInfo;
	private Frame[]   mPI_KingRun_FramesInfo;
	private Frame[]   mDF_KingRun_FramesInfo;
	private Frame[]   mMI_KingRun_FramesInfo;
	private Frame[]   mBV_KingRun_FramesInfo;
	private Frame[]   mRE_KingRun_FramesInfo;
	
	//GameWin
	private Frame[][] mAllNoWinFramesInfo;
	private Frame[][] mAllSmallWinFramesInfo;
	private Frame[][] mAllNormalWinFramesInfo;
	private Frame[][] mAllBigWinFramesInfo;
	private Frame[][] mAllHugeWinFramesInfo;
	/// <summary>
	/// Six full strike-back sequences, indexed 0 to 5 as dog, tape, spank, bucket, ketchup and
	/// timeout. GetKingFramesInfo reaches them by fixed index rather than by name.
	/// </summary>
	private Frame[][] mAllStrikeBackFramesInfo;
	/// <summary>
	/// Two random-run sequences. mKingRandomRunOrientation picks between them, so it has to be 0 or
	/// 1 when AnimClip.KingRandomRun is requested.
	/// </summary>
	private Frame[][] mAllKingRandomRunFramesInfo;
	/// <summary>
	/// Five shortened strike-back sequences, indexed 0 to 4 in the same order as the first five
	/// slots of mAllStrikeBackFramesInfo. There is no timeout slot here.
	/// </summary>
	private Frame[][] mAllStrikeBackWhenCatchedFramesInfo;
	
	private Frame[]   mPuppyHappyFramesInfo;
	private Frame[]   mPuppyHungryFramesInfo;
	private Frame[]   mPuppySadFramesInfo;
	private Frame[]   mPuppyStarvingFramesInfo;
	private Frame[]   mPuppyVeryHungryFramesInfo;
	
	private int mStrikeBackAnimationIndex;
	/// <summary>
	/// Starts at the int default of 0. Only SetKingRandomRunOrientation writes it, and only a
	/// KingRandomRun request reads it.
	/// </summary>
	private int mKingRandomRunOrientation;
	/// <summary>
	/// Zero-based position of the most recent game-win draw within the pool chosen for that draw's
	/// win type. It stays 0 until the first GameWin request, and each request overwrites it.
	/// </summary>
	private int mGameWinAnimationIndex;
	
	/// <summary>
	/// Each builder runs exactly once here, so every sequence exists as soon as construction
	/// finishes and no lookup builds anything lazily. Each builder writes only its own fields and
	/// none reads another's result, so their relative order does not matter. The one ordering rule
	/// is that mAnimationManager must be set before any builder that binds its methods.
	/// </summary>
	public FramesInfo(AnimationManager animationManager) {
		// This assignment must come first. SetKingRandomRunFramesInfo and the ten level run
		// builders form delegates from this instance's methods, and binding an instance method
		// through a null reference throws. A null animationManager therefore makes construction
		// fail at SetKingRandomRunFramesInfo, the first of those builders to run.
		mAnimationManager = animationManager;
		
		SetLevelGreetingFramesInfo();
		SetGameWinFramesInfo();
		SetKingRunBackFramesInfo();
		
		// The full strike-back sequences and their shortened caught variants are built separately.
		// The caught lists reuse late pose names from the full ones, for example Dog_09 to Dog_12,
		// but they are independent arrays, so editing one never changes the other.
		SetKingStrikeBackFramesInfo();	
		SetKingRandomRunFramesInfo();
		SetKingStrikeBackWhenCatchedFramesInfo();
		
		// These ten builders run in a different order from their field declarations. Each writes
		// only its own field, so the order can change freely. All ten bind both
		// LevelAnimation_KingRunToIcon and LevelAnimation_KingRunBack from mAnimationManager.
		KC_SetKingRunFramesInfo();
		HS_SetKingRunFramesInfo();
		JF_SetKingRunFramesInfo();
		DO_SetKingRunFramesInfo();
		DF_SetKingRunFramesInfo();
		MI_SetKingRunFramesInfo();
		BV_SetKingRunFramesInfo();
		RE_SetKingRunFramesInfo();
		BF_SetKingRunFramesInfo();
		PI_SetKingRunFramesInfo();
		
		// These builders are independent as well. SetKingPuppyIdelFramesInfo fills both idle
		// fields and SetKingPuppyStopFramesInfo fills both stop fields, so one call covers the
		// king and the puppy together.
		SetPuppyHungryFramesInfo();
		SetPuppyVeryHungryFramesInfo();
		SetPuppyHappyFramesInfo();
		SetPuppySadFramesInfo();
		SetPuppyStarvingFramesInfo();
		SetKingPuppyIdelFramesInfo();
		SetKingPuppyStopFramesInfo();
	}
	
	/// <summary>
	/// Builds two one-entry lists, each showing a character's first idle name with integer 2 and no
	/// callback. Returning one of these gives a sequence that cannot step to any other name.
	/// </summary>
	private void SetKingPuppyStopFramesInfo() {
		mPuppyStopFrames =
			new Frame[] {
				new Frame("Puppy_01", string.Empty, 2, null)
			};
		mKingStopFrames =
			new Frame[] {
				new Frame("King_01", string.Empty, 2, null)
			};
	}
	
	private void SetKingPuppyIdelFramesInfo() {
		// The puppy idle list starts on Puppy_01 with 30 and runs Puppy_02 through Puppy_19. It
		// then replays Puppy_14 to Puppy_19 once. After that it settles on Puppy_14 entries, each
		// followed by a Puppy_20, Puppy_21, Puppy_22 run, and it closes on Puppy_14 with 89.
		mPuppyIdelFrames = new Frame[] {
			new Frame("Puppy_01", string.Empty, 30, null),
			new Frame("Puppy_02", string.Empty, 3, null),
			new Frame("Puppy_03", string.Empty, 3, null),
			new Frame("Puppy_04", string.Empty, 3, null),
			new Frame("Puppy_05", string.Empty, 15, null),
			new Frame("Puppy_06", string.Empty, 3, null),
			new Frame("Puppy_07", string.Empty, 3, null),
			new Frame("Puppy_08", string.Empty, 3, null),
			new Frame("Puppy_09", string.Empty, 3, null),
			new Frame("Puppy_10", string.Empty, 3, null),
			new Frame("Puppy_11", string.Empty, 3, null),
			new Frame("Puppy_12", string.Empty, 3, null),
			new Frame("Puppy_13", string.Empty, 3, null),
			new Frame("Puppy_14", string.Empty, 3, null),
			new Frame("Puppy_15", string.Empty, 3, null),
			new Frame("Puppy_16", string.Empty, 3, null),
			new Frame("Puppy_17", string.Empty, 3, null),
			new Frame("Puppy_18", string.Empty, 3, null),
			new Frame("Puppy_19", string.Empty, 3, null),
			new Frame("Puppy_14", string.Empty, 3, null),
			new Frame("Puppy_15", string.Empty, 3, null),
			new Frame("Puppy_16", string.Empty, 3, null),
			new Frame("Puppy_17", string.Empty, 3, null),
			new Frame("Puppy_18", string.Empty, 3, null),
			new Frame("Puppy_19", string.Empty, 3, null),
			new Frame("Puppy_14", string.Empty, 15, () => {
				// Three Puppy_14 entries carry this same bark callback with 0.2f, and each is
				// followed by a Puppy_20 to Puppy_22 run. One pass through the list therefore
				// requests PuppyBark three times.
				SoundManager.Instance.PlaySound(Sound.PuppyBark, 0.2f);
			}),
			new Frame("Puppy_20", string.Empty, 2, null),
			new Frame("Puppy_21", string.Empty, 3, null),
			new Frame("Puppy_22", string.Empty, 3, null),
			new Frame("Puppy_14", string.Empty, 130, () => {
				// Same bark callback as above, placed on the Puppy_14 entry with the largest
				// integer in the list, 130.
				SoundManager.Instance.PlaySound(Sound.PuppyBark, 0.2f);
			}),
			new Frame("Puppy_20", string.Empty, 2, null),
			new Frame("Puppy_21", string.Empty, 3, null),
			new Frame("Puppy_22", string.Empty, 3, null),
			new Frame("Puppy_14", string.Empty, 3, () => {
				// Third and last bark. The closing Puppy_14 entry after it has no callback, so the
				// bark count per pass stays at three.
				SoundManager.Instance.PlaySound(Sound.PuppyBark, 0.2f);
			}),
			new Frame("Puppy_20", string.Empty, 2, null),
			new Frame("Puppy_21", string.Empty, 3, null),
			new Frame("Puppy_22", string.Empty, 3, null),			
			new Frame("Puppy_14", string.Empty, 89, null)
		};
		// The king idle list opens on King_01 with 137 and closes on King_01 with 30. It has no
		// callbacks, so this list requests no sound. In between, it alternates King_13 and King_14
		// several times and steps back and forth around King_08 and King_09. It ends on King_34 to
		// King_40 followed by King_03, King_02 and King_01, reversing its opening steps.
		mKingIdelFrames = new Frame[] {
			new Frame("King_01", string.Empty, 137, null),
			new Frame("King_02", string.Empty, 1, null),
			new Frame("King_03", string.Empty, 1, null),
			new Frame("King_04", string.Empty, 1, null),
			new Frame("King_05", string.Empty, 1, null),
			new Frame("King_06", string.Empty, 1, null),
			new Frame("King_05", string.Empty, 15, null),
			new Frame("King_07", string.Empty, 1, null),
			new Frame("King_08", string.Empty, 1, null),
			new Frame("King_09", string.Empty, 1, null),
			new Frame("King_08", string.Empty, 20, null),
			new Frame("King_09", string.Empty, 2, null),
			new Frame("King_10", string.Empty, 2, null),
			new Frame("King_11", string.Empty, 2, null),
			new Frame("King_12", string.Empty, 2, null),
			new Frame("King_13", string.Empty, 2, null),
			new Frame("King_14", string.Empty, 2, null),
			new Frame("King_13", string.Empty, 2, null),
			new Frame("King_14", string.Empty, 2, null),
			new Frame("King_13", string.Empty, 2, null),
			new Frame("King_14", string.Empty, 2, null),
			new Frame("King_13", string.Empty, 20, null),
			new Frame("King_15", string.Empty, 3, null),
			new Frame("King_16", string.Empty, 3, null),
			new Frame("King_17", string.Empty, 3, null),
			new Frame("King_18", string.Empty, 8, null),
			new Frame("King_19", string.Empty, 3, null),
			new Frame("King_20", string.Empty, 3, null),
			new Frame("King_21", string.Empty, 8, null),
			new Frame("King_22", string.Empty, 3, null),
			new Frame("King_23", string.Empty, 3, null),
			new Frame("King_24", string.Empty, 27, null),
			new Frame("King_25", string.Empty, 3, null),
			new Frame("King_26", string.Empty, 3, null),
			new Frame("King_27", string.Empty, 3, null),
			new Frame("King_28", string.Empty, 3, null),
			new Frame("King_29", string.Empty, 2, null),
			new Frame("King_30", string.Empty, 1, null),
			new Frame("King_31", string.Empty, 3, null),
			new Frame("King_33", string.Empty, 3, null),
			new Frame("King_32", string.Empty, 3, null),
			new Frame("King_31", string.Empty, 20, null),
			new Frame("King_34", string.Empty, 1, null),
			new Frame("King_35", string.Empty, 1, null),
			new Frame("King_36", string.Empty, 1, null),
			new Frame("King_37", string.Empty, 2, null),
			new Frame("King_38", string.Empty, 3, null),
			new Frame("King_39", string.Empty, 3, null),
			new Frame("King_40", string.Empty, 1, null),
			new Frame("King_03", string.Empty, 3, null),
			new Frame("King_02", string.Empty, 3, null),
			new Frame("King_01", string.Empty, 30, null)
		};
	}
	
	/// <summary>
	/// Returns the puppy list for the idle and stop clips only. The switch has no default, so every
	/// other AnimClip yields null, and callers must handle null. This overload shares its name with
	/// the next one but answers a different question: this one selects by clip, the next by health
	/// state.
	/// </summary>
	public Frame[] GetPuppyIdelFramesInfo(AnimClip animationClip) {
		Frame[] frames = null;
		switch (animationClip) {
			case AnimClip.KingPuppyIdle:		frames = mPuppyIdelFrames; break;
			case AnimClip.KingPuppyStop:		frames = mPuppyStopFrames; break;			
		}
		return frames;
	}
	
	/// <summary>
	/// Maps a health state directly to its builder's array. A value outside the five listed cases
	/// returns null. Repeated calls for the same state return the identical array instance.
	/// </summary>
	public Frame[] GetPuppyIdelFramesInfo(AnimationManager.PuppyHealthState state) {
		Frame[] frames = null;
		switch (state) {
			case AnimationManager.PuppyHealthState.Happy:		frames = mPuppyFramesHappyInfo; break;
			case AnimationManager.PuppyHealthState.Hungry:		frames = mPuppyFramesHungryInfo; break;
			case AnimationManager.PuppyHealthState.Sad:		frames = mPuppyFramesSadInfo; break;
			case AnimationManager.PuppyHealthState.VeryHungry:	frames = mPuppyFramesVeryHungryInfo; break;
			case AnimationManager.PuppyHealthState.Starving:	frames = mPuppyFramesStarvingInfo; break;
		}
		return frames;
	}
	
	/// <summary>
	/// Central lookup for king clips. Most cases return a stored field unchanged, but three compute
	/// their choice. LevelGreeting reads the current level, GameWin draws at random through
	/// GetGameWinFramesInfo, and KingRandomRun reads the stored orientation. Any AnimClip without a
	/// case, including KingPuppyStop, reaches default and returns null.
	/// </summary>
	public Frame[] GetKingFramesInfo(AnimClip animationClip) {
		Frame[] frames = null;
		switch (animationClip) {
			// Level indices are treated as 1-based. Index 1 selects entry 0, the Lvl_01 greeting,
			// and Index 10 selects entry 9. Index 0 would give -1 and Index 11 would give 10, and
			// both throw IndexOutOfRangeException. LevelManager.Instance and its CurrentLevel must
			// be available when this runs.
			case AnimClip.LevelGreeting:				frames = mAllLevelGreetingFramesInfo[LevelManager.Instance.CurrentLevel.Index - 1]; break;
			case AnimClip.KingPuppyIdle:				frames = mKingIdelFrames; break;
			// This value is not cached. Every GameWin request draws a new random variant and
			// overwrites mGameWinAnimationIndex. Two calls for the same spin can return different
			// sequences, and GetGameWinAnimationIndex reflects only the latest draw.
			case AnimClip.GameWin:			   			frames = GetGameWinFramesInfo(); break;
			case AnimClip.KingsCasino_FeatherDust:		frames = mKC_KingRun_FramesInfo; break;
			case AnimClip.Hardship_Coin:				frames = mHS_KingRun_FramesInfo; break;
			case AnimClip.BestFriends_Puppy:			frames = mBF_KingRun_FramesInfo; break;
			case AnimClip.JungleForager_Banana:			frames = mJF_KingRun_FramesInfo; break;
			case AnimClip.DeepOcean_Lobster:			frames = mDO_KingRun_FramesInfo; break;
			case AnimClip.Pirates_Pirate:				frames = mPI_KingRun_FramesInfo; break;
			case AnimClip.DreamFeast_TurkeyLeg:			frames = mDF_KingRun_FramesInfo; break;
			case AnimClip.Millionaires_Trophy:			frames = mMI_KingRun_FramesInfo; break;
			case AnimClip.BeachVacation_Ball:			frames = mBV_KingRun_FramesInfo; break;
			case AnimClip.Revolution_Poster:			frames = mRE_KingRun_FramesInfo; break;
			case AnimClip.KingRunBack:						frames = mAllKingRunBackFramesInfo; break;
			// Timeout uses the sixth strike-back slot, index 5, which holds the King_Timeout list.
			// No caught variant exists for it.
			case AnimClip.KingTimeout:						frames = mAllStrikeBackFramesInfo[5]; break;
			// Strike-back clips map to slots in the reverse of their case order: BigDog 0,
			// DuctTape 1, Whack 2, WaterBucket 3, Ketchup 4. Reordering the lists inside
			// SetKingStrikeBackFramesInfo would change which animation each clip plays.
			case AnimClip.StrikeBackKetchup:		   		frames = mAllStrikeBackFramesInfo[4]; break;
			case AnimClip.StrikeBackWaterBucket:	   		frames = mAllStrikeBackFramesInfo[3]; break;
			case AnimClip.StrikeBackWhack:			   		frames = mAllStrikeBackFramesInfo[2]; break;
			case AnimClip.StrikeBackDuctTape:		   		frames = mAllStrikeBackFramesInfo[1]; break;
			case AnimClip.StrikeBackBigDog:			   		frames = mAllStrikeBackFramesInfo[0]; break;
			// Caught clips use the same slot numbering, 0 to 4, listed here in ascending order.
			// BigDogWhenCatched and StrikeBackBigDog both resolve to slot 0 of their own arrays.
			case AnimClip.StrikeBackBigDogWhenCatched:		frames = mAllStrikeBackWhenCatchedFramesInfo[0]; break;
			case AnimClip.StrikeBackDuctTapeWhenCatched:	frames = mAllStrikeBackWhenCatchedFramesInfo[1]; break;
			case AnimClip.StrikeBackWhackWhenCatched:		frames = mAllStrikeBackWhenCatchedFramesInfo[2]; break;
			case AnimClip.StrikeBackWaterBucketWhenCatched:	frames = mAllStrikeBackWhenCatchedFramesInfo[3]; break;
			case AnimClip.StrikeBackKetchupWhenCatched:		frames = mAllStrikeBackWhenCatchedFramesInfo[4]; break;
			// Indexes the two-entry random-run array with the stored orientation, so only 0 and 1
			// are valid, and anything else throws IndexOutOfRangeException here. For example,
			// after SetKingRandomRunOrientation(1) this returns the Pos1_10 to Pos1_14 list.
			case AnimClip.KingRandomRun: 					frames = mAllKingRandomRunFramesInfo[mKingRandomRunOrientation]; break;
			case AnimClip.PuppyEating:						frames = mPuppyFramesEatingInfo; break;
			default:
				break;
		}
		return frames;
	}
	
	/// <summary>
	/// Stores the value without any range check. It takes effect only on the next KingRandomRun
	/// request, so call it before GetKingFramesInfo(AnimClip.KingRandomRun). Without any call, the
	/// field keeps its default of 0 and the first list is used.
	/// </summary>
	public void SetKingRandomRunOrientation(int runOrientation) {
		mKingRandomRunOrientation = runOrientation;
	}
	/// <summary>
	/// Picks one variant for the current spin. The switch selects one of five jagged arrays from
	/// SpinResult.Instance.WinType, then a uniform random index chooses a sequence within it. The
	/// index is stored for GetGameWinAnimationIndex before the sequence is returned. Pool sizes
	/// differ by win type: NoWin has 10 variants, SmallWin 7, NormalWin 7, BigWin 8 and HugeWin 7.
	/// </summary>
	private Frame[] GetGameWinFramesInfo() {
		// Starts as an empty jagged array, so a win type with no case still leaves a non-null
		// value. In that case Length is 0, Random.Range(0, 0) returns 0, and the indexing below
		// throws IndexOutOfRangeException.
		Frame[][] framesInfo = new Frame[0][];
		switch (SpinResult.Instance.WinType) {
			case WinType.NoWin:				framesInfo = mAllNoWinFramesInfo; break;
			case WinType.SmallWin:			framesInfo = mAllSmallWinFramesInfo; break;
			case WinType.NormalWin:			framesInfo = mAllNormalWinFramesInfo; break;
			case WinType.BigWin:			framesInfo = mAllBigWinFramesInfo; break;
			case WinType.HugeWin:  		 	framesInfo = mAllHugeWinFramesInfo; break;
			default:
				break;
		}
		// UnityEngine.Random.Range with int arguments excludes the maximum, so the result runs
		// from 0 to Length - 1. For NoWin, Length is 10 and the draw is 0 to 9, so a draw of 6
		// selects the No_Win_07 list. The name is fully qualified because both UnityEngine and
		// System are imported and each declares a Random type.
		mGameWinAnimationIndex = UnityEngine.Random.Range(0, framesInfo.Length);
		return framesInfo[mGameWinAnimationIndex];
	}
	
	/// <summary>
	/// Reports the last draw as a 1-based number: a stored index of 6 returns 7. Before any GameWin
	/// request it returns 1, since the field defaults to 0. The result does not say which win type
	/// it belongs to, so it only identifies a variant when read alongside the WinType used for that
	/// draw.
	/// </summary>
	public int GetGameWinAnimationIndex() {
		return mGameWinAnimationIndex+1;
	}
	
	/// <summary>
	/// Every greeting list follows one pattern: an opening pose with integer 30, then beats made of
	/// a name with 1, three further names with 2, and a repeat of the beat's second name carrying a
	/// caption and integer 1. Entries with empty text carry no caption. None of these lists has a
	/// callback, so greetings trigger no sounds or icon actions from this class.
	/// </summary>
	private void SetLevelGreetingFramesInfo() {
		// Entry order is level order, matching the Index - 1 lookup. The Lvl_01 list opens on
		// Lvl_01_25, the name it also ends on, while the others open on their _01 name. The
		// closing integer is 30 in most lists but 1 in the Lvl_01 and Lvl_03 lists. Captions use
		// \n for line breaks within one string, and the trailing commas after some last entries
		// add nothing.
		mAllLevelGreetingFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("Lvl_01_25", string.Empty, 30, null),
				new Frame("Lvl_01_02", string.Empty, 1, null),
				new Frame("Lvl_01_03", string.Empty, 2, null),
				new Frame("Lvl_01_04", string.Empty, 2, null),
				new Frame("Lvl_01_05", string.Empty, 2, null),
				new Frame("Lvl_01_03", "WELCOME TO MY ISLAND!", 1, null),
				new Frame("Lvl_01_06", string.Empty, 1, null),
				new Frame("Lvl_01_07", string.Empty, 2, null),
				new Frame("Lvl_01_08", string.Empty, 2, null),
				new Frame("Lvl_01_09", string.Empty, 2, null),
				new Frame("Lvl_01_07", "I AM THE KING!", 1, null),
				new Frame("Lvl_01_10", string.Empty, 1, null),
				new Frame("Lvl_01_11", string.Empty, 2, null),
				new Frame("Lvl_01_12", string.Empty, 2, null),
				new Frame("Lvl_01_13", string.Empty, 2, null),
				new Frame("Lvl_01_11", "HERE ARE MY ROYAL FAMILY\nAND THE SYMBOLS\nOF MY POWER!", 1, null),
				new Frame("Lvl_01_14", string.Empty, 1, null),
				new Frame("Lvl_01_15", string.Empty, 2, null),
				new Frame("Lvl_01_16", string.Empty, 2, null),
				new Frame("Lvl_01_17", string.Empty, 2, null),
				new Frame("Lvl_01_15", "COME TO MY CASINO!\nMAYBE YOU WILL WIN!", 1, null),				
				new Frame("Lvl_01_16", string.Empty, 2, null),
				new Frame("Lvl_01_15", string.Empty, 2, null),				
				new Frame("Lvl_01_18", string.Empty, 1, null),
				new Frame("Lvl_01_19", string.Empty, 2, null),
				new Frame("Lvl_01_20", string.Empty, 2, null),
				new Frame("Lvl_01_21", string.Empty, 2, null),
				new Frame("Lvl_01_19", "AND MAYBE NOT SO MUCH!\nHAHAHAHAHA!", 1, null),
				new Frame("Lvl_01_22", string.Empty, 1, null),
				new Frame("Lvl_01_23", string.Empty, 2, null),
				new Frame("Lvl_01_24", string.Empty, 2, null),
				new Frame("Lvl_01_25", string.Empty, 2, null),
				new Frame("Lvl_01_25", string.Empty, 1, null)
			},
			new Frame[] {
				new Frame("Lvl_02_01", string.Empty, 30, null),
				new Frame("Lvl_02_02", string.Empty, 1, null),
				new Frame("Lvl_02_03", string.Empty, 2, null),
				new Frame("Lvl_02_04", string.Empty, 2, null),
				new Frame("Lvl_02_05", string.Empty, 2, null),
				new Frame("Lvl_02_03", "I HEAR YOU HAVE BEEN\nHUNTING FOR FOOD\nIN MY JUNGLE!", 1, null),
				new Frame("Lvl_02_06", string.Empty, 1, null),
				new Frame("Lvl_02_07", string.Empty, 2, null),
				new Frame("Lvl_02_08", string.Empty, 2, null),
				new Frame("Lvl_02_09", string.Empty, 2, null),
				new Frame("Lvl_02_07", "THAT IS GOOD!\nTHERE ARE MANY\nDELICIOUS THINGS THERE!", 1, null),
				new Frame("Lvl_02_10", string.Empty, 1, null),
				new Frame("Lvl_02_11", string.Empty, 2, null),
				new Frame("Lvl_02_12", string.Empty, 2, null),
				new Frame("Lvl_02_13", string.Empty, 2, null),
				new Frame("Lvl_02_11", "BUT SOME OF THOSE THINGS\nWILL BE...", 1, null),
				new Frame("Lvl_02_13", string.Empty, 1, null),
				new Frame("Lvl_02_11", string.Empty, 2, null),	
				new Frame("Lvl_02_14", string.Empty, 2, null),
				new Frame("Lvl_02_15", string.Empty, 2, null),							
				new Frame("Lvl_02_16", string.Empty, 2, null),
				new Frame("Lvl_02_17", string.Empty, 2, null),
				new Frame("Lvl_02_15", "HUNTING YOU!", 1, null),
				new Frame("Lvl_02_18", string.Empty, 1, null),
				new Frame("Lvl_02_01", string.Empty, 2, null),
				new Frame("Lvl_02_19", string.Empty, 2, null),
				new Frame("Lvl_02_20", string.Empty, 2, null),
				new Frame("Lvl_02_01", string.Empty, 30, null)
			},
			new Frame[] {
				new Frame("Lvl_03_01", string.Empty, 30, null),
				new Frame("Lvl_03_02", string.Empty, 1, null),
				new Frame("Lvl_03_03", string.Empty, 2, null),
				new Frame("Lvl_03_04", string.Empty, 2, null),
				new Frame("Lvl_03_05", string.Empty, 2, null),
				new Frame("Lvl_03_03", "ARE YOU LONELY HERE\nON MY ISLAND?", 1, null),
				new Frame("Lvl_03_06", string.Empty, 1, null),
				new Frame("Lvl_03_07", string.Empty, 2, null),
				new Frame("Lvl_03_08", string.Empty, 2, null),
				new Frame("Lvl_03_09", string.Empty, 2, null),
				new Frame("Lvl_03_07", "MAYBE YOU CAN\nGET YOURSELF A PET!", 1, null),
				new Frame("Lvl_03_10", string.Empty, 1, null),
				new Frame("Lvl_03_11", string.Empty, 2, null),
				new Frame("Lvl_03_12", string.Empty, 2, null),
				new Frame("Lvl_03_13", string.Empty, 2, null),
				new Frame("Lvl_03_11", "WE HAVE MANY STRAY\nDOGS AND CATS!", 1, null),
				new Frame("Lvl_03_14", string.Empty, 1, null),
				new Frame("Lvl_03_15", string.Empty, 2, null),
				new Frame("Lvl_03_16", string.Empty, 2, null),
				new Frame("Lvl_03_17", string.Empty, 2, null),
				new Frame("Lvl_03_15", "JUST HELP YOURSELF TO\nA PUPPY OR A KITTEN!", 1, null),
				new Frame("Lvl_03_18", string.Empty, 1, null),
				new Frame("Lvl_03_19", string.Empty, 2, null),
				new Frame("Lvl_03_20", string.Empty, 2, null),
				new Frame("Lvl_03_21", string.Empty, 2, null),
				new Frame("Lvl_03_19", "I HEAR THEY ARE\nDELICIOUS, TOO!", 1, null),	
				new Frame("Lvl_03_22", string.Empty, 1, null),
				new Frame("Lvl_03_23", string.Empty, 2, null),
				new Frame("Lvl_03_24", string.Empty, 2, null),
				new Frame("Lvl_03_25", string.Empty, 2, null),	
				new Frame("Lvl_03_23", "HAHAHAHAHA!", 1, null),	
				new Frame("Lvl_03_26", string.Empty, 1, null),	
				new Frame("Lvl_03_01", string.Empty, 2, null),
				new Frame("Lvl_03_27", string.Empty, 2, null),
				new Frame("Lvl_03_28", string.Empty, 2, null),
				new Frame("Lvl_03_01", string.Empty, 1, null),								
			},
			new Frame[] {
				new Frame("Lvl_04_01", string.Empty, 30, null),
				new Frame("Lvl_04_02", string.Empty, 1, null),
				new Frame("Lvl_04_03", string.Empty, 2, null),
				new Frame("Lvl_04_04", string.Empty, 2, null),
				new Frame("Lvl_04_05", string.Empty, 2, null),
				new Frame("Lvl_04_03", "NOW I AM TOLD\nYOU HAVE GONE DIVING\nFOR FOOD!", 1, null),
				new Frame("Lvl_04_06", string.Empty, 1, null),
				new Frame("Lvl_04_07", string.Empty, 2, null),
				new Frame("Lvl_04_08", string.Empty, 2, null),
				new Frame("Lvl_04_09", string.Empty, 2, null),
				new Frame("Lvl_04_07", "I LIKE SEAFOOD TOO!", 1, null),
				new Frame("Lvl_04_10", string.Empty, 1, null),
				new Frame("Lvl_04_11", string.Empty, 2, null),
				new Frame("Lvl_04_12", string.Empty, 2, null),
				new Frame("Lvl_04_13", string.Empty, 2, null),
				new Frame("Lvl_04_11", "I DO HOPE YOU WILL BE\nCAREFUL THOUGH!", 1, null),
				new Frame("Lvl_04_14", string.Empty, 1, null),
				new Frame("Lvl_04_15", string.Empty, 2, null),
				new Frame("Lvl_04_16", string.Empty, 2, null),
				new Frame("Lvl_04_17", string.Empty, 2, null),
				new Frame("Lvl_04_15", "IF A SHARK GETS YOU,\nWHO WILL PLAY\nTHE GAMES IN MY CASINO?", 1, null),	
				new Frame("Lvl_04_18", string.Empty, 1, null),	
				new Frame("Lvl_04_19", string.Empty, 2, null),
				new Frame("Lvl_04_20", string.Empty, 2, null),
				new Frame("Lvl_04_21", string.Empty, 2, null),
				new Frame("Lvl_04_19", "HAHAHAHAHA!", 1, null),	
				new Frame("Lvl_04_22", string.Empty, 1, null),	
				new Frame("Lvl_04_01", string.Empty, 2, null),
				new Frame("Lvl_04_23", string.Empty, 2, null),
				new Frame("Lvl_04_24", string.Empty, 2, null),
				new Frame("Lvl_04_01", string.Empty, 30, null),	
			},
			new Frame[] {
				new Frame("Lvl_05_01", string.Empty, 30, null),
				new Frame("Lvl_05_02", string.Empty, 1, null),
				new Frame("Lvl_05_03", string.Empty, 2, null),
				new Frame("Lvl_05_04", string.Empty, 2, null),
				new Frame("Lvl_05_05", string.Empty, 2, null),
				new Frame("Lvl_05_03", "I WANT TO WARN YOU\nABOUT THE PIRATES\nIN THESE WATERS!", 1, null),
				new Frame("Lvl_05_06", string.Empty, 1, null),
				new Frame("Lvl_05_07", string.Empty, 2, null),
				new Frame("Lvl_05_08", string.Empty, 2, null),
				new Frame("Lvl_05_09", string.Empty, 2, null),
				new Frame("Lvl_05_07", "AS A KING\nI AM VERY POWERFUL!", 1, null),
				new Frame("Lvl_05_10", string.Empty, 1, null),
				new Frame("Lvl_05_11", string.Empty, 2, null),
				new Frame("Lvl_05_12", string.Empty, 2, null),
				new Frame("Lvl_05_13", string.Empty, 2, null),
				new Frame("Lvl_05_11", "BUT I CANNOT PROTECT YOU\nFROM ALL THE PIRATES\nTHAT COME!", 1, null),
				new Frame("Lvl_05_14", string.Empty, 1, null),
				new Frame("Lvl_05_15", string.Empty, 2, null),
				new Frame("Lvl_05_16", string.Empty, 2, null),
				new Frame("Lvl_05_17", string.Empty, 2, null),
				new Frame("Lvl_05_15", "THEY MIGHT MAKE YOU\nWALK THE PLANK!", 1, null),
				new Frame("Lvl_05_18", string.Empty, 1, null),
				new Frame("Lvl_05_19", string.Empty, 2, null),
				new Frame("Lvl_05_20", string.Empty, 2, null),
				new Frame("Lvl_05_21", string.Empty, 2, null),
				new Frame("Lvl_05_19", "HAHAHAHAHA!", 1, null),	
				new Frame("Lvl_05_22", string.Empty, 1, null),
				new Frame("Lvl_05_01", string.Empty, 2, null),	
				new Frame("Lvl_05_23", string.Empty, 2, null),
				new Frame("Lvl_05_24", string.Empty, 2, null),
				new Frame("Lvl_05_01", string.Empty, 30, null),	
			},
			new Frame[] {
				new Frame("Lvl_06_01", string.Empty, 30, null),
				new Frame("Lvl_06_02", string.Empty, 1, null),
				new Frame("Lvl_06_03", string.Empty, 2, null),
				new Frame("Lvl_06_04", string.Empty, 2, null),
				new Frame("Lvl_06_05", string.Empty, 2, null),
				new Frame("Lvl_06_03", "WOULDN'T YOU LIKE\nSOME OF THESE\nDELICIOUS THINGS TO EAT?", 1, null),
				new Frame("Lvl_06_06", string.Empty, 1, null),
				new Frame("Lvl_06_07", string.Empty, 2, null),
				new Frame("Lvl_06_08", string.Empty, 2, null),
				new Frame("Lvl_06_09", string.Empty, 2, null),
				new Frame("Lvl_06_07", "AS YOUR KING I COULD\nGIVE YOU ALL THIS!", 1, null),
				new Frame("Lvl_06_10", string.Empty, 1, null),
				new Frame("Lvl_06_11", string.Empty, 2, null),
				new Frame("Lvl_06_12", string.Empty, 2, null),
				new Frame("Lvl_06_13", string.Empty, 2, null),
				new Frame("Lvl_06_11", "BUT IT IS BETTER\nIF YOU EARN IT\nFOR YOURSELF!", 1, null),
				new Frame("Lvl_06_14", string.Empty, 1, null),
				new Frame("Lvl_06_15", string.Empty, 2, null),
				new Frame("Lvl_06_16", string.Empty, 2, null),
				new Frame("Lvl_06_17", string.Empty, 2, null),
				new Frame("Lvl_06_15", "TRY ANOTHER GAME!\nMAYBE YOU WILL WIN!", 1, null),	
				new Frame("Lvl_06_18", string.Empty, 1, null),
				new Frame("Lvl_06_19", string.Empty, 2, null),
				new Frame("Lvl_06_20", string.Empty, 2, null),
				new Frame("Lvl_06_21", string.Empty, 2, null),
				new Frame("Lvl_06_19", "AND MAYBE NOT SO MUCH!", 1, null),	
				new Frame("Lvl_06_22", string.Empty, 1, null),	
				new Frame("Lvl_06_01", string.Empty, 2, null),
				new Frame("Lvl_06_23", string.Empty, 2, null),
				new Frame("Lvl_06_24", string.Empty, 2, null),
				new Frame("Lvl_06_01", string.Empty, 30, null)
			},
			new Frame[] {
				new Frame("Lvl_07_01", string.Empty, 30, null),
				new Frame("Lvl_07_02", string.Empty, 1, null),
				new Frame("Lvl_07_03", string.Empty, 2, null),
				new Frame("Lvl_07_04", string.Empty, 2, null),
				new Frame("Lvl_07_05", string.Empty, 2, null),
				new Frame("Lvl_07_03", "I HEAR YOU ARE\nSTILL UNHAPPY!", 1, null),
				new Frame("Lvl_07_06", string.Empty, 1, null),
				new Frame("Lvl_07_07", string.Empty, 2, null),
				new Frame("Lvl_07_08", string.Empty, 2, null),
				new Frame("Lvl_07_09", string.Empty, 2, null),
				new Frame("Lvl_07_07", "I AM THE KING!\nONLY I AM ENTITLED TO\nTHESE THINGS!", 1, null),
				new Frame("Lvl_07_10", string.Empty, 1, null),
				new Frame("Lvl_07_11", string.Empty, 2, null),
				new Frame("Lvl_07_12", string.Empty, 2, null),
				new Frame("Lvl_07_13", string.Empty, 2, null),
				new Frame("Lvl_07_11", "GO BACK TO YOUR HUT\nAND BE CONTENT\nWITH YOUR LIFE!", 1, null),
				new Frame("Lvl_07_14", string.Empty, 1, null),
				new Frame("Lvl_07_15", string.Empty, 2, null),
				new Frame("Lvl_07_16", string.Empty, 2, null),
				new Frame("Lvl_07_17", string.Empty, 2, null),
				new Frame("Lvl_07_15", "BUT YOU CAN STILL COME\nTO MY CASINO!\nMAYBE YOU WILL WIN BIG!", 1, null),	
				new Frame("Lvl_07_18", string.Empty, 1, null),
				new Frame("Lvl_07_19", string.Empty, 2, null),
				new Frame("Lvl_07_20", string.Empty, 2, null),
				new Frame("Lvl_07_21", string.Empty, 2, null),
				new Frame("Lvl_07_19", "HAHAHAHAHA!", 1, null),	
				new Frame("Lvl_07_22", string.Empty, 1, null),	
				new Frame("Lvl_07_01", string.Empty, 2, null),
				new Frame("Lvl_07_23", string.Empty, 2, null),
				new Frame("Lvl_07_24", string.Empty, 2, null),
				new Frame("Lvl_07_01", string.Empty, 30, null)
			},
			new Frame[] {
				new Frame("Lvl_08_01", string.Empty, 30, null),
				new Frame("Lvl_08_02", string.Empty, 1, null),
				new Frame("Lvl_08_03", string.Empty, 2, null),
				new Frame("Lvl_08_04", string.Empty, 2, null),
				new Frame("Lvl_08_05", string.Empty, 2, null),
				new Frame("Lvl_08_03", "NOW YOU WANT\nA BEACH VACATION!", 1, null),
				new Frame("Lvl_08_06", string.Empty, 1, null),
				new Frame("Lvl_08_07", string.Empty, 2, null),
				new Frame("Lvl_08_08", string.Empty, 2, null),
				new Frame("Lvl_08_09", string.Empty, 2, null),
				new Frame("Lvl_08_07", "THERE IS NO END\nTO YOUR INSOLENCE!", 1, null),
				new Frame("Lvl_08_10", string.Empty, 1, null),
				new Frame("Lvl_08_11", string.Empty, 2, null),
				new Frame("Lvl_08_12", string.Empty, 2, null),
				new Frame("Lvl_08_13", string.Empty, 2, null),
				new Frame("Lvl_08_11", "TO WANT A VACATION\nIS JUST TO BE LAZY!", 1, null),
				new Frame("Lvl_08_14", string.Empty, 1, null),
				new Frame("Lvl_08_15", string.Empty, 2, null),
				new Frame("Lvl_08_16", string.Empty, 2, null),
				new Frame("Lvl_08_17", string.Empty, 2, null),
				new Frame("Lvl_08_15", "A VISIT TO MY CASINO\nIS ALL THE VACATION\nYOU NEED!\nHAHAHAHAHA!", 1, null),	
				new Frame("Lvl_08_18", string.Empty, 1, null),	
				new Frame("Lvl_08_01", string.Empty, 2, null),
				new Frame("Lvl_08_19", string.Empty, 2, null),
				new Frame("Lvl_08_20", string.Empty, 2, null),
				new Frame("Lvl_08_01", string.Empty, 30, null)
			},
			new Frame[] {
				new Frame("Lvl_09_01", string.Empty, 30, null),
				new Frame("Lvl_09_02", string.Empty, 1, null),
				new Frame("Lvl_09_03", string.Empty, 2, null),
				new Frame("Lvl_09_04", string.Empty, 2, null),
				new Frame("Lvl_09_05", string.Empty, 2, null),
				new Frame("Lvl_09_03", "OH, ARE YOU UNHAPPY HERE?", 1, null),
				new Frame("Lvl_09_06", string.Empty, 1, null),
				new Frame("Lvl_09_07", string.Empty, 2, null),
				new Frame("Lvl_09_08", string.Empty, 2, null),
				new Frame("Lvl_09_09", string.Empty, 2, null),
				new Frame("Lvl_09_07", "LOOK AT ALL THE\nNICE THINGS I HAVE\nGIVEN YOU!", 1, null),
				new Frame("Lvl_09_10", string.Empty, 1, null),
				new Frame("Lvl_09_11", string.Empty, 2, null),
				new Frame("Lvl_09_12", string.Empty, 2, null),
				new Frame("Lvl_09_13", string.Empty, 2, null),
				new Frame("Lvl_09_11", "YOU CAN GET RICH\nIN MY CASINO!", 1, null),
				new Frame("Lvl_09_14", string.Empty, 1, null),
				new Frame("Lvl_09_15", string.Empty, 2, null),
				new Frame("Lvl_09_16", string.Empty, 2, null),
				new Frame("Lvl_09_17", string.Empty, 2, null),
				new Frame("Lvl_09_15", "OR PERHAPS NOT!\nHAHAHAHAHA!", 1, null),	
				new Frame("Lvl_09_18", string.Empty, 1, null),	
				new Frame("Lvl_09_01", string.Empty, 2, null),
				new Frame("Lvl_09_19", string.Empty, 2, null),
				new Frame("Lvl_09_20", string.Empty, 2, null),
				new Frame("Lvl_09_01", string.Empty, 30, null)
			},
			new Frame[] {
				new Frame("Lvl_10_01", string.Empty, 30, null),
				new Frame("Lvl_10_02", string.Empty, 1, null),
				new Frame("Lvl_10_03", string.Empty, 2, null),
				new Frame("Lvl_10_04", string.Empty, 2, null),
				new Frame("Lvl_10_05", string.Empty, 2, null),
				new Frame("Lvl_10_03", "NOW LOOK WHAT YOU\nHAVE DONE!", 1, null),
				new Frame("Lvl_10_06", string.Empty, 1, null),
				new Frame("Lvl_10_07", string.Empty, 2, null),
				new Frame("Lvl_10_08", string.Empty, 2, null),
				new Frame("Lvl_10_09", string.Empty, 2, null),
				new Frame("Lvl_10_07", "I HAVE TREATED YOU FAIRLY,\nAND WHAT THANKS DO I GET?", 1, null),
				new Frame("Lvl_10_10", string.Empty, 1, null),
				new Frame("Lvl_10_11", string.Empty, 2, null),
				new Frame("Lvl_10_12", string.Empty, 2, null),
				new Frame("Lvl_10_13", string.Empty, 2, null),
				new Frame("Lvl_10_11", "YOU ARE DEMONSTRATING\nAND RIOTING IN THE STREETS!", 1, null),
				new Frame("Lvl_10_14", string.Empty, 1, null),
				new Frame("Lvl_10_15", string.Empty, 2, null),
				new Frame("Lvl_10_16", string.Empty, 2, null),
				new Frame("Lvl_10_17", string.Empty, 2, null),
				new Frame("Lvl_10_15", "COME BACK TO MY CASINO\nAND I WILL FORGIVE YOU!", 1, null),	
				new Frame("Lvl_10_18", string.Empty, 1, null),
				new Frame("Lvl_10_19", string.Empty, 2, null),
				new Frame("Lvl_10_20", string.Empty, 2, null),
				new Frame("Lvl_10_21", string.Empty, 2, null),
				new Frame("Lvl_10_19", "OR AT LEAST I WILL\nTHINK ABOUT IT!", 1, null),	
				new Frame("Lvl_10_22", string.Empty, 1, null),	
				new Frame("Lvl_10_01", string.Empty, 2, null),
				new Frame("Lvl_10_23", string.Empty, 2, null),
				new Frame("Lvl_10_24", string.Empty, 2, null),
				new Frame("Lvl_10_01", string.Empty, 30, null)
			}
		};
	}
	
	/// <summary>
	/// Builds the five win-type pools that GetGameWinFramesInfo reads. Every variant begins with
	/// King Root at 30 and ends with King Root at 1. Single-caption variants run _01, _03, _04,
	/// then _02 with the caption, then _04, _01. Two-caption variants continue with _05, _07, _08,
	/// then _06 with the second caption, then _08 and _09 before the closing King Root.
	/// </summary>
	private void SetGameWinFramesInfo() {
		// Ten NoWin variants. The seventh, ninth and tenth split their caption across two
		// captioned entries; the rest have one. A draw of 0 to 9 lands here whenever WinType is
		// NoWin.
		mAllNoWinFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_01_01", string.Empty, 1, null),
				new Frame("No_Win_01_03", string.Empty, 2, null),
				new Frame("No_Win_01_04", string.Empty, 2, null),
				new Frame("No_Win_01_02", "A sure thing\nisn't any fun..", 1, null),
				new Frame("No_Win_01_04", string.Empty, 2, null),
				new Frame("No_Win_01_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_02_01", string.Empty, 1, null),
				new Frame("No_Win_02_03", string.Empty, 2, null),
				new Frame("No_Win_02_04", string.Empty, 2, null),
				new Frame("No_Win_02_02", "NEED SOME HELP?\nAWWW, I'M SO SORRY!", 1, null),
				new Frame("No_Win_02_04", string.Empty, 2, null),
				new Frame("No_Win_02_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_03_01", string.Empty, 1, null),
				new Frame("No_Win_03_03", string.Empty, 2, null),
				new Frame("No_Win_03_04", string.Empty, 2, null),
				new Frame("No_Win_03_02", "NO PAIN NO GAIN!\nKEEP TRYING!", 1, null),
				new Frame("No_Win_03_04", string.Empty, 2, null),
				new Frame("No_Win_03_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_04_01", string.Empty, 1, null),
				new Frame("No_Win_04_03", string.Empty, 2, null),
				new Frame("No_Win_04_04", string.Empty, 2, null),
				new Frame("No_Win_04_02", "The smarter you play,\nthe luckier you'll be.", 1, null),
				new Frame("No_Win_04_04", string.Empty, 2, null),
				new Frame("No_Win_04_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_05_01", string.Empty, 1, null),
				new Frame("No_Win_05_03", string.Empty, 2, null),
				new Frame("No_Win_05_04", string.Empty, 2, null),
				new Frame("No_Win_05_02", "A ship in harbor\nis safe - \nbut that is not\nwhat ships are for.", 1, null),
				new Frame("No_Win_05_04", string.Empty, 2, null),
				new Frame("No_Win_05_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_06_01", string.Empty, 1, null),
				new Frame("No_Win_06_03", string.Empty, 2, null),
				new Frame("No_Win_06_04", string.Empty, 2, null),
				new Frame("No_Win_06_02", "KEEP TRYING, SO I CAN\nGET ALL YOUR CHIPS!", 1, null),
				new Frame("No_Win_06_04", string.Empty, 2, null),
				new Frame("No_Win_06_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_07_01", string.Empty, 1, null),
				new Frame("No_Win_07_03", string.Empty, 2, null),
				new Frame("No_Win_07_04", string.Empty, 2, null),
				new Frame("No_Win_07_02", "The safest way to\ndouble your money", 1, null),
				new Frame("No_Win_07_04", string.Empty, 2, null),
				new Frame("No_Win_07_05", string.Empty, 1, null),
				new Frame("No_Win_07_07", string.Empty, 2, null),
				new Frame("No_Win_07_08", string.Empty, 2, null),
				new Frame("No_Win_07_06", "is to fold it over once\nand put it in your pocket.", 1, null),
				new Frame("No_Win_07_08", string.Empty, 2, null),
				new Frame("No_Win_07_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_08_01", string.Empty, 1, null),
				new Frame("No_Win_08_03", string.Empty, 2, null),
				new Frame("No_Win_08_04", string.Empty, 2, null),
				new Frame("No_Win_08_02", "BETTER WIN SOMETHING!\nYOUR PUPPY LOOKS\nPRETTY HUNGRY!", 1, null),
				new Frame("No_Win_08_04", string.Empty, 2, null),
				new Frame("No_Win_08_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_09_01", string.Empty, 1, null),
				new Frame("No_Win_09_03", string.Empty, 2, null),
				new Frame("No_Win_09_04", string.Empty, 2, null),
				new Frame("No_Win_09_02", "Don't get mad\nthat you lost,", 1, null),
				new Frame("No_Win_09_04", string.Empty, 2, null),
				new Frame("No_Win_09_05", string.Empty, 1, null),
				new Frame("No_Win_09_07", string.Empty, 2, null),
				new Frame("No_Win_09_08", string.Empty, 2, null),
				new Frame("No_Win_09_06", "get mad because\nyou didn't win.", 1, null),
				new Frame("No_Win_09_08", string.Empty, 2, null),
				new Frame("No_Win_09_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("No_Win_10_01", string.Empty, 1, null),
				new Frame("No_Win_10_03", string.Empty, 2, null),
				new Frame("No_Win_10_04", string.Empty, 2, null),
				new Frame("No_Win_10_02", "The smarter you play,", 1, null),
				new Frame("No_Win_10_04", string.Empty, 2, null),
				new Frame("No_Win_10_05", string.Empty, 1, null),
				new Frame("No_Win_10_07", string.Empty, 2, null),
				new Frame("No_Win_10_08", string.Empty, 2, null),
				new Frame("No_Win_10_06", "the luckier you'll be.", 1, null),
				new Frame("No_Win_10_08", string.Empty, 2, null),
				new Frame("No_Win_10_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}
		};
		// Seven single-caption SmallWin variants. A draw ranges over 0 to 6, and
		// GetGameWinAnimationIndex then reports 1 to 7.
		mAllSmallWinFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_01_01", string.Empty, 1, null),
				new Frame("Small_Win_01_03", string.Empty, 2, null),
				new Frame("Small_Win_01_04", string.Empty, 2, null),
				new Frame("Small_Win_01_02", "Every dog has\nhis day in luck.", 1, null),
				new Frame("Small_Win_01_04", string.Empty, 2, null),
				new Frame("Small_Win_01_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_02_01", string.Empty, 1, null),
				new Frame("Small_Win_02_03", string.Empty, 2, null),
				new Frame("Small_Win_02_04", string.Empty, 2, null),
				new Frame("Small_Win_02_02", "THAT'S JUST\nCHUMP CHANGE!", 1, null),
				new Frame("Small_Win_02_04", string.Empty, 2, null),
				new Frame("Small_Win_02_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_03_01", string.Empty, 1, null),
				new Frame("Small_Win_03_03", string.Empty, 2, null),
				new Frame("Small_Win_03_04", string.Empty, 2, null),
				new Frame("Small_Win_03_02", "I LIKE IT WHEN YOU\nTHINK SMALL!", 1, null),
				new Frame("Small_Win_03_04", string.Empty, 2, null),
				new Frame("Small_Win_03_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_04_01", string.Empty, 1, null),
				new Frame("Small_Win_04_03", string.Empty, 2, null),
				new Frame("Small_Win_04_04", string.Empty, 2, null),
				new Frame("Small_Win_04_02", "SEE HOW GENEROUS I AM?\nI CAN AFFORD TO LET YOU\nWIN THAT MUCH!", 1, null),
				new Frame("Small_Win_04_04", string.Empty, 2, null),
				new Frame("Small_Win_04_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_05_01", string.Empty, 1, null),
				new Frame("Small_Win_05_03", string.Empty, 2, null),
				new Frame("Small_Win_05_04", string.Empty, 2, null),
				new Frame("Small_Win_05_02", "The only difference between\na winner and a loser\nis character.", 1, null),
				new Frame("Small_Win_05_04", string.Empty, 2, null),
				new Frame("Small_Win_05_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_06_01", string.Empty, 1, null),
				new Frame("Small_Win_06_03", string.Empty, 2, null),
				new Frame("Small_Win_06_04", string.Empty, 2, null),
				new Frame("Small_Win_06_02", "YOU WON'T BREAK THE BANK\nWITH A TINY WIN LIKE THAT!", 1, null),
				new Frame("Small_Win_06_04", string.Empty, 2, null),
				new Frame("Small_Win_06_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Small_Win_07_01", string.Empty, 1, null),
				new Frame("Small_Win_07_03", string.Empty, 2, null),
				new Frame("Small_Win_07_04", string.Empty, 2, null),
				new Frame("Small_Win_07_02", "OH, A LITTLE POCKET CHANGE!\nI GUESS YOU CAN KEEP IT!", 1, null),
				new Frame("Small_Win_07_04", string.Empty, 2, null),
				new Frame("Small_Win_07_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}
		};
		// Seven NormalWin variants. Only the third, Normal_Win_03, uses the two-caption layout: a
		// draw of 2 selects it, and GetGameWinAnimationIndex then reports 3.
		mAllNormalWinFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_01_01", string.Empty, 1, null),
				new Frame("Normal_Win_01_03", string.Empty, 2, null),
				new Frame("Normal_Win_01_04", string.Empty, 2, null),
				new Frame("Normal_Win_01_02", "I GUESS YOU GOT\nLUCKY THIS TIME!", 1, null),
				new Frame("Normal_Win_01_04", string.Empty, 2, null),
				new Frame("Normal_Win_01_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_02_01", string.Empty, 1, null),
				new Frame("Normal_Win_02_03", string.Empty, 2, null),
				new Frame("Normal_Win_02_04", string.Empty, 2, null),
				new Frame("Normal_Win_02_02", "OKAY, YOU WON.\nJUST DON'T MAKE\nA HABIT OF IT!", 1, null),
				new Frame("Normal_Win_02_04", string.Empty, 2, null),
				new Frame("Normal_Win_02_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_03_01", string.Empty, 1, null),
				new Frame("Normal_Win_03_03", string.Empty, 2, null),
				new Frame("Normal_Win_03_04", string.Empty, 2, null),
				new Frame("Normal_Win_03_02", "AFTER ALL I'VE\nDONE FOR YOU,", 1, null),
				new Frame("Normal_Win_03_04", string.Empty, 2, null),
				new Frame("Normal_Win_03_05", string.Empty, 1, null),
				new Frame("Normal_Win_03_07", string.Empty, 2, null),
				new Frame("Normal_Win_03_08", string.Empty, 2, null),
				new Frame("Normal_Win_03_06", "NOW YOU WANT TO\nTAKE MY MONEY!", 1, null),
				new Frame("Normal_Win_03_08", string.Empty, 2, null),
				new Frame("Normal_Win_03_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_04_01", string.Empty, 1, null),
				new Frame("Normal_Win_04_03", string.Empty, 2, null),
				new Frame("Normal_Win_04_04", string.Empty, 2, null),
				new Frame("Normal_Win_04_02", "YOU'RE TRYING\nMY PATIENCE NOW!", 1, null),
				new Frame("Normal_Win_04_04", string.Empty, 2, null),
				new Frame("Normal_Win_04_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_05_01", string.Empty, 1, null),
				new Frame("Normal_Win_05_03", string.Empty, 2, null),
				new Frame("Normal_Win_05_04", string.Empty, 2, null),
				new Frame("Normal_Win_05_02", "HEY, WHY NOT\nTAKE A BREAK UNTIL\nYOU COOL OFF?", 1, null),
				new Frame("Normal_Win_05_04", string.Empty, 2, null),
				new Frame("Normal_Win_05_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_06_01", string.Empty, 1, null),
				new Frame("Normal_Win_06_03", string.Empty, 2, null),
				new Frame("Normal_Win_06_04", string.Empty, 2, null),
				new Frame("Normal_Win_06_02", "HEY, DON’T ABUSE\nYOUR LUCK. OK?", 1, null),
				new Frame("Normal_Win_06_04", string.Empty, 2, null),
				new Frame("Normal_Win_06_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Normal_Win_07_01", string.Empty, 1, null),
				new Frame("Normal_Win_07_03", string.Empty, 2, null),
				new Frame("Normal_Win_07_04", string.Empty, 2, null),
				new Frame("Normal_Win_07_02", "I THOUGHT WE\nWERE FRIENDS?", 1, null),
				new Frame("Normal_Win_07_04", string.Empty, 2, null),
				new Frame("Normal_Win_07_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}
		};
		// Eight BigWin variants, one more than the Small, Normal and Huge pools. The first and the
		// eighth use two captions. The reported index for this pool ranges from 1 to 8.
		mAllBigWinFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_01_01", string.Empty, 1, null),
				new Frame("Big_Win_01_03", string.Empty, 2, null),
				new Frame("Big_Win_01_04", string.Empty, 2, null),
				new Frame("Big_Win_01_02", "NOW YOU ARE\nTAKING ADVANTAGE", 1, null),
				new Frame("Big_Win_01_04", string.Empty, 2, null),
				new Frame("Big_Win_01_05", string.Empty, 1, null),
				new Frame("Big_Win_01_07", string.Empty, 2, null),
				new Frame("Big_Win_01_08", string.Empty, 2, null),
				new Frame("Big_Win_01_06", "OF OUR FRIENDSHIP!", 1, null),
				new Frame("Big_Win_01_08", string.Empty, 2, null),
				new Frame("Big_Win_01_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_02_01", string.Empty, 1, null),
				new Frame("Big_Win_02_03", string.Empty, 2, null),
				new Frame("Big_Win_02_04", string.Empty, 2, null),
				new Frame("Big_Win_02_02", "HEY! SOMEBODY'S\nFEELING GREEDY TODAY!", 1, null),
				new Frame("Big_Win_02_04", string.Empty, 2, null),
				new Frame("Big_Win_02_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_03_01", string.Empty, 1, null),
				new Frame("Big_Win_03_03", string.Empty, 2, null),
				new Frame("Big_Win_03_04", string.Empty, 2, null),
				new Frame("Big_Win_03_02", "SOMETHING'S WRONG!\nYOUR SLOT MACHINE\nMUST BE BROKEN!", 1, null),
				new Frame("Big_Win_03_04", string.Empty, 2, null),
				new Frame("Big_Win_03_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_04_01", string.Empty, 1, null),
				new Frame("Big_Win_04_03", string.Empty, 2, null),
				new Frame("Big_Win_04_04", string.Empty, 2, null),
				new Frame("Big_Win_04_02", "HEY, HAVE YOU\nHACKED MY MACHINE?!", 1, null),
				new Frame("Big_Win_04_04", string.Empty, 2, null),
				new Frame("Big_Win_04_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_05_01", string.Empty, 1, null),
				new Frame("Big_Win_05_03", string.Empty, 2, null),
				new Frame("Big_Win_05_04", string.Empty, 2, null),
				new Frame("Big_Win_05_02", "LET ME WIN BACK MY MONEY\n-- IT'S ONLY FAIR!", 1, null),
				new Frame("Big_Win_05_04", string.Empty, 2, null),
				new Frame("Big_Win_05_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_06_01", string.Empty, 1, null),
				new Frame("Big_Win_06_03", string.Empty, 2, null),
				new Frame("Big_Win_06_04", string.Empty, 2, null),
				new Frame("Big_Win_06_02", "THE SOUND OF THOSE COINS\nGOING INTO YOUR ACCOUNT,\nHURTS MY EARS!", 1, null),
				new Frame("Big_Win_06_04", string.Empty, 2, null),
				new Frame("Big_Win_06_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_07_01", string.Empty, 1, null),
				new Frame("Big_Win_07_03", string.Empty, 2, null),
				new Frame("Big_Win_07_04", string.Empty, 2, null),
				new Frame("Big_Win_07_02", "KEEP WINNING LIKE THIS,\nAND SOMETHING MIGHT\nHAPPEN TO YOUR PET!", 1, null),
				new Frame("Big_Win_07_04", string.Empty, 2, null),
				new Frame("Big_Win_07_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Big_Win_08_01", string.Empty, 1, null),
				new Frame("Big_Win_08_03", string.Empty, 2, null),
				new Frame("Big_Win_08_04", string.Empty, 2, null),
				new Frame("Big_Win_08_02", "HEY, YOU'RE SMARTER\nTHAN YOU LOOK!", 1, null),
				new Frame("Big_Win_08_04", string.Empty, 2, null),
				new Frame("Big_Win_08_05", string.Empty, 1, null),
				new Frame("Big_Win_08_07", string.Empty, 2, null),
				new Frame("Big_Win_08_08", string.Empty, 2, null),
				new Frame("Big_Win_08_06", "OF COURSE, THAT'S\nNOT SAYING MUCH!", 1, null),
				new Frame("Big_Win_08_08", string.Empty, 2, null),
				new Frame("Big_Win_08_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}
		};
		// Seven HugeWin variants, of which only the fifth uses two captions. They start and end on
		// King Root like the other pools.
		mAllHugeWinFramesInfo = new Frame[][] {
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_01_01", string.Empty, 1, null),
				new Frame("Huge_Win_01_03", string.Empty, 2, null),
				new Frame("Huge_Win_01_04", string.Empty, 2, null),
				new Frame("Huge_Win_01_02", "WHOA! I'M BEING ROBBED!", 1, null),
				new Frame("Huge_Win_01_04", string.Empty, 2, null),
				new Frame("Huge_Win_01_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_02_01", string.Empty, 1, null),
				new Frame("Huge_Win_02_03", string.Empty, 2, null),
				new Frame("Huge_Win_02_04", string.Empty, 2, null),
				new Frame("Huge_Win_02_02", "AAAH! GUARDS,\nREMOVE THIS PERSON\nFROM THE CASINO!", 1, null),
				new Frame("Huge_Win_02_04", string.Empty, 2, null),
				new Frame("Huge_Win_02_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_03_01", string.Empty, 1, null),
				new Frame("Huge_Win_03_03", string.Empty, 2, null),
				new Frame("Huge_Win_03_04", string.Empty, 2, null),
				new Frame("Huge_Win_03_02", "I HAVE TO TALK TO\nTHE PROGRAMMERS!\nTHIS ISN'T\nSUPPOSED TO HAPPEN!", 1, null),
				new Frame("Huge_Win_03_04", string.Empty, 2, null),
				new Frame("Huge_Win_03_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_04_01", string.Empty, 1, null),
				new Frame("Huge_Win_04_03", string.Empty, 2, null),
				new Frame("Huge_Win_04_04", string.Empty, 2, null),
				new Frame("Huge_Win_04_02", "CALL THE DOCTORS!\nI'M HAVING\nA HEART ATTACK!", 1, null),
				new Frame("Huge_Win_04_04", string.Empty, 2, null),
				new Frame("Huge_Win_04_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_05_01", string.Empty, 1, null),
				new Frame("Huge_Win_05_03", string.Empty, 2, null),
				new Frame("Huge_Win_05_04", string.Empty, 2, null),
				new Frame("Huge_Win_05_02", "YOU MUST BE CHEATING!", 1, null),
				new Frame("Huge_Win_05_04", string.Empty, 2, null),
				new Frame("Huge_Win_05_05", string.Empty, 1, null),
				new Frame("Huge_Win_05_07", string.Empty, 2, null),
				new Frame("Huge_Win_05_08", string.Empty, 2, null),
				new Frame("Huge_Win_05_06", "OFF WITH YOUR HEAD!", 1, null),
				new Frame("Huge_Win_05_08", string.Empty, 2, null),
				new Frame("Huge_Win_05_09", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_06_01", string.Empty, 1, null),
				new Frame("Huge_Win_06_03", string.Empty, 2, null),
				new Frame("Huge_Win_06_04", string.Empty, 2, null),
				new Frame("Huge_Win_06_02", "HELP!\nTHE TREASURY\nIS ALMOST EMPTY!", 1, null),
				new Frame("Huge_Win_06_04", string.Empty, 2, null),
				new Frame("Huge_Win_06_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			}, 
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Huge_Win_07_01", string.Empty, 1, null),
				new Frame("Huge_Win_07_03", string.Empty, 2, null),
				new Frame("Huge_Win_07_04", string.Empty, 2, null),
				new Frame("Huge_Win_07_02", "HEY, NOBODY LIKES\nA GREEDY PERSON!", 1, null),
				new Frame("Huge_Win_07_04", string.Empty, 2, null),
				new Frame("Huge_Win_07_01", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			} 
			
		};
	}
	
	/// <summary>
	/// Short return list: King_35 to King_40, then King Root with 15, the largest integer in this
	/// list. It has no callbacks.
	/// </summary>
	private void SetKingRunBackFramesInfo() {
		mAllKingRunBackFramesInfo = 
			new Frame[] {
				new Frame("King_35", string.Empty, 1, null),
				new Frame("King_36", string.Empty, 1, null),
				new Frame("King_37", string.Empty, 2, null),
				new Frame("King_38", string.Empty, 3, null),
				new Frame("King_39", string.Empty, 3, null),
				new Frame("King_40", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 15, null)
			};
	}
	
	/// <summary>
	/// Shortened strike-back lists in the same slot order as the full ones: dog, tape, spank,
	/// bucket, ketchup. Each opens partway through its matching full list, on Dog_09, Tape_10,
	/// Spank_02, Bucket_03 or Ketchup_02. Unlike the full lists, none of them starts or ends on
	/// King Root.
	/// </summary>
	private void SetKingStrikeBackWhenCatchedFramesInfo() {
		mAllStrikeBackWhenCatchedFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("Dog_09", string.Empty, 1, () => {
					// Stops StrikeBackBigDog and then plays it again with a 0.3f argument. Every
					// sound callback in this caught set calls StopSound before PlaySound for the
					// same sound, while the full strike-back lists only call PlaySound.
					SoundManager.Instance.StopSound(Sound.StrikeBackBigDog);
					// Among the strike-back lists, only this dog call passes a second argument to
					// PlaySound. The bucket and ketchup calls in both sets use the one-argument
					// form.
					SoundManager.Instance.PlaySound(Sound.StrikeBackBigDog, 0.3f);
				}),
				new Frame("Dog_10", string.Empty, 1, null),
				new Frame("Dog_11", string.Empty, 3, null),
				new Frame("Dog_12", string.Empty, 7, null)
			},
			new Frame[]	{	
				new Frame("Tape_10", string.Empty, 2, null),
				new Frame("Tape_11", string.Empty, 4, null),
				new Frame("Tape_12", string.Empty, 2, null),
				new Frame("Tape_13", string.Empty, 4, null)
			},
			new Frame[]	{	
				new Frame("Spank_02", string.Empty, 1, null),
				new Frame("Spank_03", string.Empty, 5, null),
				new Frame("Spank_04", string.Empty, 1, null),
				new Frame("Spank_05", string.Empty, 5, null)
			},
			new Frame[]	{	
				new Frame("Bucket_03", string.Empty, 2, null),
				new Frame("Bucket_04", string.Empty, 2, null),
				new Frame("Bucket_05", string.Empty, 2, () => {
					// The bucket sound sits on Bucket_05 here, the same pose name that carries it
					// in the full bucket list.
					SoundManager.Instance.StopSound(Sound.StrikeBackWaterBucket);
					SoundManager.Instance.PlaySound(Sound.StrikeBackWaterBucket);
				}),
				new Frame("Bucket_06", string.Empty, 6, null)
			},
			new Frame[]	{
				new Frame("Ketchup_02", string.Empty, 1, () => {
					// The ketchup sound fires on the first caught entry, Ketchup_02, while the
					// full ketchup list plays it later, on Ketchup_06.
					SoundManager.Instance.StopSound(Sound.StrikeBackKetchup);
					SoundManager.Instance.PlaySound(Sound.StrikeBackKetchup);
				}),
				new Frame("Ketchup_03", string.Empty, 2, null),
				new Frame("Ketchup_04", string.Empty, 2, null),
				new Frame("Ketchup_05", string.Empty, 2, null),
				new Frame("Ketchup_06", string.Empty, 2, null),
				new Frame("Ketchup_07", string.Empty, 4, null)
			}
		};
	}
	
	/// <summary>
	/// Six full strike-back lists in slot order 0 to 5: dog, tape, spank, bucket, ketchup, timeout.
	/// The first five start and end on King Root with integer 1. GetKingFramesInfo reads these
	/// slots by fixed index, so inserting or reordering lists here shifts which clip plays which
	/// list.
	/// </summary>
	private void SetKingStrikeBackFramesInfo() {
		// The last slot runs King_Timeout_01 to _24 with 4 each, then _25 with 90, then steps back
		// down through _24 to _20 with 4 each. It contains no King Root entry and ends partway
		// back down the sequence.
		mAllStrikeBackFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("King Root", string.Empty, 1, null),
				new Frame("Dog_01", string.Empty, 2, null),
				new Frame("Dog_02", string.Empty, 30, null),
				new Frame("Dog_03", string.Empty, 2, null),
				new Frame("Dog_04", string.Empty, 2, () => {
					// The dog list calls PlaySound for StrikeBackBigDog twice, here on Dog_04 and
					// again on Dog_13. The tape and spank lists have no callbacks at all.
					SoundManager.Instance.PlaySound(Sound.StrikeBackBigDog);
				}),
				new Frame("Dog_03", string.Empty, 8, null),
				new Frame("Dog_04", string.Empty, 2, null),
				new Frame("Dog_03", string.Empty, 2, null),
				new Frame("Dog_02", string.Empty, 15, null),
				new Frame("Dog_05", string.Empty, 1, null),
				new Frame("Dog_06", string.Empty, 1, null),
				new Frame("Dog_07", string.Empty, 1, null),
				new Frame("Dog_08", string.Empty, 1, null),
				new Frame("Dog_11", string.Empty, 1, null),
				new Frame("Dog_10", string.Empty, 1, null),
				new Frame("Dog_09", string.Empty, 1, null),
				new Frame("Dog_12", string.Empty, 15, null),
				new Frame("Dog_13", string.Empty, 1, () => {
					// Second request for the same dog sound. No StopSound precedes it in this
					// list.
					SoundManager.Instance.PlaySound(Sound.StrikeBackBigDog);
				}),
				new Frame("Dog_14", string.Empty, 2, null),
				new Frame("Dog_15", string.Empty, 2, null),
				new Frame("Dog_16", string.Empty, 2, null),
				new Frame("Dog_15", string.Empty, 8, null),
				new Frame("Dog_16", string.Empty, 2, null),
				new Frame("Dog_15", string.Empty, 2, null),
				new Frame("Dog_14", string.Empty, 8, null),
				new Frame("Dog_17", string.Empty, 2, null),
				new Frame("Dog_18", string.Empty, 2, null),
				new Frame("Dog_19", string.Empty, 2, null),
				new Frame("Dog_20", string.Empty, 8, null),
				new Frame("Dog_21", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{
				new Frame("King Root", string.Empty, 1, null),
				new Frame("Tape_01", string.Empty, 1, null),
				new Frame("Tape_02", string.Empty, 2, null),
				new Frame("Tape_03", string.Empty, 1, null),
				new Frame("Tape_04", string.Empty, 30, null),
				new Frame("Tape_05", string.Empty, 1, null),
				new Frame("Tape_06", string.Empty, 2, null),
				new Frame("Tape_07", string.Empty, 1, null),
				new Frame("Tape_08", string.Empty, 45, null),
				new Frame("Tape_09", string.Empty, 1, null),
				new Frame("Tape_10", string.Empty, 1, null),
				new Frame("Tape_11", string.Empty, 1, null),
				new Frame("Tape_12", string.Empty, 1, null),
				new Frame("Tape_13", string.Empty, 1, null),
				new Frame("Tape_14", string.Empty, 1, null),
				new Frame("Tape_15", string.Empty, 1, null),
				new Frame("Tape_16", string.Empty, 1, null),
				new Frame("Tape_17", string.Empty, 1, null),
				new Frame("Tape_18", string.Empty, 1, null),
				new Frame("Tape_19", string.Empty, 30, null),
				new Frame("Tape_20", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{	
				new Frame("King Root", string.Empty, 1, null),
				new Frame("Spank_01", string.Empty, 15, null),
				new Frame("Spank_02", string.Empty, 1, null),
				new Frame("Spank_03", string.Empty, 15, null),
				new Frame("Spank_04", string.Empty, 1, null),
				new Frame("Spank_05", string.Empty, 10, null),
				new Frame("Spank_06", string.Empty, 1, null),
				new Frame("Spank_07", string.Empty, 1, null),
				new Frame("Spank_08", string.Empty, 1, null),
				new Frame("Spank_09", string.Empty, 1, null),
				new Frame("Spank_10", string.Empty, 1, null),
				new Frame("Spank_11", string.Empty, 1, null),
				new Frame("Spank_12", string.Empty, 1, null),
				new Frame("Spank_13", string.Empty, 2, null),
				new Frame("Spank_14", string.Empty, 1, null),
				new Frame("Spank_15", string.Empty, 30, null),
				new Frame("Spank_16", string.Empty, 1, null),
				new Frame("Spank_17", string.Empty, 1, null),
				new Frame("Spank_18", string.Empty, 1, null),
				new Frame("Spank_19", string.Empty, 30, null),
				new Frame("Spank_20", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{	
				new Frame("King Root", string.Empty, 1, null),
				new Frame("Bucket_01", string.Empty, 4, null),
				new Frame("Bucket_02", string.Empty, 30, null),
				new Frame("Bucket_03", string.Empty, 2, null),
				new Frame("Bucket_04", string.Empty, 2, null),
				new Frame("Bucket_05", string.Empty, 2, () => {
					// Bucket sound on Bucket_05, the same pose name used in the caught bucket
					// list.
					SoundManager.Instance.PlaySound(Sound.StrikeBackWaterBucket);
				}),
				new Frame("Bucket_06", string.Empty, 2, null),
				new Frame("Bucket_07", string.Empty, 2, null),
				new Frame("Bucket_08", string.Empty, 2, null),
				new Frame("Bucket_09", string.Empty, 2, null),
				new Frame("Bucket_10", string.Empty, 2, null),
				new Frame("Bucket_11", string.Empty, 2, null),
				new Frame("Bucket_12", string.Empty, 2, null),
				new Frame("Bucket_13", string.Empty, 2, null),
				new Frame("Bucket_14", string.Empty, 2, null),
				new Frame("Bucket_15", string.Empty, 2, null),
				new Frame("Bucket_16", string.Empty, 30, null),
				new Frame("Bucket_17", string.Empty, 2, null),
				new Frame("Bucket_18", string.Empty, 1, null),
				new Frame("Bucket_19", string.Empty, 1, null),
				new Frame("Bucket_20", string.Empty, 1, null),
				new Frame("Bucket_21", string.Empty, 1, null),
				new Frame("Bucket_22", string.Empty, 1, null),
				new Frame("Bucket_23", string.Empty, 1, null),
				new Frame("Bucket_24", string.Empty, 1, null),
				new Frame("Bucket_25", string.Empty, 2, null),
				new Frame("Bucket_26", string.Empty, 2, null),
				new Frame("Bucket_27", string.Empty, 30, null),
				new Frame("Bucket_28", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{	
				new Frame("King Root", string.Empty, 1, null),
				new Frame("Ketchup_01", string.Empty, 2, null),
				new Frame("Ketchup_02", string.Empty, 30, null),
				new Frame("Ketchup_03", string.Empty, 2, null),
				new Frame("Ketchup_04", string.Empty, 2, null),
				new Frame("Ketchup_05", string.Empty, 2, null),
				new Frame("Ketchup_06", string.Empty, 2, () => {
					// Ketchup sound on Ketchup_06 in this full list, four entries later than in
					// the caught ketchup list.
					SoundManager.Instance.PlaySound(Sound.StrikeBackKetchup);
				}),
				new Frame("Ketchup_07", string.Empty, 2, null),
				new Frame("Ketchup_08", string.Empty, 2, null),
				new Frame("Ketchup_09", string.Empty, 30, null),
				new Frame("Ketchup_10", string.Empty, 2, null),
				new Frame("Ketchup_11", string.Empty, 1, null),
				new Frame("Ketchup_12", string.Empty, 1, null),
				new Frame("Ketchup_13", string.Empty, 1, null),
				new Frame("Ketchup_14", string.Empty, 1, null),
				new Frame("Ketchup_15", string.Empty, 1, null),
				new Frame("Ketchup_16", string.Empty, 1, null),
				new Frame("Ketchup_17", string.Empty, 1, null),
				new Frame("Ketchup_18", string.Empty, 2, null),
				new Frame("Ketchup_19", string.Empty, 2, null),
				new Frame("Ketchup_20", string.Empty, 30, null),
				new Frame("Ketchup_21", string.Empty, 1, null),
				new Frame("King Root", string.Empty, 1, null)
			},
			new Frame[]	{	
				new Frame("King_Timeout_01", string.Empty, 4, null),
				new Frame("King_Timeout_02", string.Empty, 4, null),
				new Frame("King_Timeout_03", string.Empty, 4, null),
				new Frame("King_Timeout_04", string.Empty, 4, null),
				new Frame("King_Timeout_05", string.Empty, 4, null),
				new Frame("King_Timeout_06", string.Empty, 4, null),
				new Frame("King_Timeout_07", string.Empty, 4, null),
				new Frame("King_Timeout_08", string.Empty, 4, null),
				new Frame("King_Timeout_09", string.Empty, 4, null),
				new Frame("King_Timeout_10", string.Empty, 4, null),
				new Frame("King_Timeout_11", string.Empty, 4, null),
				new Frame("King_Timeout_12", string.Empty, 4, null),
				new Frame("King_Timeout_13", string.Empty, 4, null),
				new Frame("King_Timeout_14", string.Empty, 4, null),
				new Frame("King_Timeout_15", string.Empty, 4, null),
				new Frame("King_Timeout_16", string.Empty, 4, null),
				new Frame("King_Timeout_17", string.Empty, 4, null),
				new Frame("King_Timeout_18", string.Empty, 4, null),
				new Frame("King_Timeout_19", string.Empty, 4, null),
				new Frame("King_Timeout_20", string.Empty, 4, null),
				new Frame("King_Timeout_21", string.Empty, 4, null),
				new Frame("King_Timeout_22", string.Empty, 4, null),
				new Frame("King_Timeout_23", string.Empty, 4, null),
				new Frame("King_Timeout_24", string.Empty, 4, null),
				new Frame("King_Timeout_25", string.Empty, 90, null),
				new Frame("King_Timeout_24", string.Empty, 4, null),
				new Frame("King_Timeout_23", string.Empty, 4, null),
				new Frame("King_Timeout_22", string.Empty, 4, null),
				new Frame("King_Timeout_21", string.Empty, 4, null),
				new Frame("King_Timeout_20", string.Empty, 4, null)
			}
		};
	}
	
	/// <summary>
	/// Builds two short run lists selected by orientation. Slot 0 starts on Pos1_09 and continues
	/// with Pos2 names, the same names that follow LevelAnimation_KingRunToIcon in the
	/// feather-duster list. Slot 1 starts on Pos1_10 and continues with Pos1_11 to Pos1_14, the
	/// names that follow LevelAnimation_KingRunBack in most level lists. Both first entries carry
	/// mAnimationManager.WaitKingRunning as their callback.
	/// </summary>
	private void SetKingRandomRunFramesInfo() {
		// Array position equals the orientation value: 0 selects the first list and 1 the second.
		// The trailing commas inside the inner initializers are legal C# and add no entries.
		mAllKingRandomRunFramesInfo = new Frame[][] {
			new Frame[]	{
				new Frame("Pos1_09", string.Empty, 1, mAnimationManager.WaitKingRunning),
				new Frame("Pos2_02", string.Empty, 1, null),
				new Frame("Pos2_03", string.Empty, 1, null),
				new Frame("Pos2_04", string.Empty, 1, null),
				new Frame("Pos2_05", string.Empty, 1, null),
				new Frame("Pos2_03", string.Empty, 1, null),
			},
			new Frame[]	{
				new Frame("Pos1_10", string.Empty, 1, mAnimationManager.WaitKingRunning),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 1, null),
			}
		};
	}
	
	/// <summary>
	/// Returned for AnimClip.KingsCasino_FeatherDust. The level run lists share a shape: an
	/// approach, a LevelAnimation_KingRunToIcon callback, an interaction with the icon, a
	/// LevelAnimation_KingRunBack callback, and a final entry with 30. This list alone attaches
	/// symbol captions through SetSymbolWords, and it alone opens and closes on King Root rather
	/// than on Pos1 names.
	/// </summary>
	private void KC_SetKingRunFramesInfo() {
		// SetSymbolWords is chained onto a new Frame and its result goes into the array, so it
		// returns a Frame. Two entries, Pos1_05 and Pos2_03, each set captions for OBJECT2,
		// OBJECT3 and OBJECT4: the first group passes true and the second passes false. How the
		// flag and the symbol keys are used is up to Frame.
		mKC_KingRun_FramesInfo =
			new Frame[] {
				new Frame("King Root", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 5, null)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT2, "MY MOM!", true)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT3, "DAD!", true)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT4, "MY LOVELY DAUGHTER!", true),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Pos2_02", string.Empty, 1, null),
				new Frame("Pos2_03", string.Empty, 1, null),
				new Frame("Pos2_04", string.Empty, 1, null),
				new Frame("Pos2_05", string.Empty, 1, null),
				new Frame("Pos2_03", string.Empty, 15, null)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT2, "SHE SAYS I AM SWEET LIKE SHE IS!", false)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT3, "I HAVE HIS SENSE OF HUMOR!!", false)
					.SetSymbolWords(SlotsConstants.Symbols.OBJECT4, "ALMOST AS BEAUTIFUL AS \nHER MOTHER!", false),
				new Frame("Pos2_06", string.Empty, 1, () => {
					// KC_InteractWithKing fires on Pos2_06, right after the entry holding the
					// second caption group. The feather-duster sound starts on the next entry,
					// Pos2_07, and is stopped by StopSound on the last Pos2_07 after five Pos2_08
					// entries. Removing either end would leave the other unpaired.
					IconAnimation.Instance.KC_InteractWithKing();
				}),
				new Frame("Pos2_07", string.Empty, 12, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level1FeatherDuster, 0f);}),
				new Frame("Pos2_08", string.Empty, 2, null),
				new Frame("Pos2_07", string.Empty, 2, null),
				new Frame("Pos2_08", string.Empty, 2, null),
				new Frame("Pos2_07", string.Empty, 2, null),
				new Frame("Pos2_08", string.Empty, 2, null),
				new Frame("Pos2_07", string.Empty, 2, null),
				new Frame("Pos2_08", string.Empty, 2, null),
				new Frame("Pos2_07", string.Empty, 2, null),
				new Frame("Pos2_08", string.Empty, 2, null),
				new Frame("Pos2_07", string.Empty, 12, () => {SoundManager.Instance.StopSound(Sound.Level1FeatherDuster);}),
				new Frame("Pos2_09", string.Empty, 1, null),
				new Frame("Pos2_10", string.Empty, 12, null),
				new Frame("Pos2_11", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("King Root", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.JungleForager_Banana. RunToIcon is bound on Banana_14 and RunBack on
	/// Banana_50, so unlike most lists neither call sits on a Pos1_09 or Pos1_10 entry. The
	/// Level47KingGulp sound on Banana_39 is only started; this list contains no StopSound call.
	/// </summary>
	private void JF_SetKingRunFramesInfo() {
		// Near the end, Banana_45 to Banana_48 run twice, then Banana_45, Banana_44 and Banana_43
		// lead into RunBack. The trailing entries reuse Pos1_12 to Pos1_14 and close on Pos1_12
		// with 30, like the other lists.
		mJF_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Banana_01", string.Empty, 1, null),
				new Frame("Banana_02", string.Empty, 2, null),
				new Frame("Banana_03", string.Empty, 2, null),
				new Frame("Banana_04", string.Empty, 15, null),
				new Frame("Banana_05", string.Empty, 1, null),
				new Frame("Banana_06", string.Empty, 2, null),
				new Frame("Banana_07", string.Empty, 2, null),
				new Frame("Banana_08", string.Empty, 20, null),
				new Frame("Banana_09", string.Empty, 1, null),
				new Frame("Banana_10", string.Empty, 2, null),
				new Frame("Banana_11", string.Empty, 2, null),
				new Frame("Banana_12", string.Empty, 15, null),
				new Frame("Banana_11", string.Empty, 2, null),
				new Frame("Banana_10", string.Empty, 8, null),
				new Frame("Banana_13", string.Empty, 1, null),
				new Frame("Banana_14", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Banana_15", string.Empty, 1, null),
				new Frame("Banana_16", string.Empty, 2, null),
				new Frame("Banana_17", string.Empty, 2, null),
				new Frame("Banana_18", string.Empty, 15, null),
				new Frame("Banana_17", string.Empty, 2, null),
				new Frame("Banana_16", string.Empty, 2, null),
				new Frame("Banana_19", string.Empty, 1, null),
				new Frame("Banana_20", string.Empty, 2, () => {
					// JF_Banana_InteractWithKing runs on Banana_20, six entries after RunToIcon
					// and well before the gulp sound and RunBack.
					IconAnimation.Instance.JF_Banana_InteractWithKing();
				}),
				new Frame("Banana_21", string.Empty, 2, null),
				new Frame("Banana_22", string.Empty, 3, null),
				new Frame("Banana_23", string.Empty, 3, null),
				new Frame("Banana_24", string.Empty, 3, null),
				new Frame("Banana_25", string.Empty, 2, null),
				new Frame("Banana_26", string.Empty, 1, null),
				new Frame("Banana_27", string.Empty, 2, null),
				new Frame("Banana_28", string.Empty, 2, null),
				new Frame("Banana_29", string.Empty, 15, null),
				new Frame("Banana_30", string.Empty, 1, null),
				new Frame("Banana_31", string.Empty, 2, null),
				new Frame("Banana_32", string.Empty, 2, null),
				new Frame("Banana_33", string.Empty, 2, null),
				new Frame("Banana_34", string.Empty, 2, null),
				new Frame("Banana_35", string.Empty, 2, null),
				new Frame("Banana_36", string.Empty, 2, null),
				new Frame("Banana_37", string.Empty, 1, null),
				new Frame("Banana_38", string.Empty, 2, null),
				new Frame("Banana_39", string.Empty, 2, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level47KingGulp, 0f);}),
				new Frame("Banana_40", string.Empty, 2, null),
				new Frame("Banana_41", string.Empty, 8, null),
				new Frame("Banana_42", string.Empty, 1, null),
				new Frame("Banana_43", string.Empty, 2, null),
				new Frame("Banana_44", string.Empty, 2, null),
				new Frame("Banana_45", string.Empty, 8, null),
				new Frame("Banana_46", string.Empty, 2, null),
				new Frame("Banana_47", string.Empty, 2, null),
				new Frame("Banana_48", string.Empty, 2, null),
				new Frame("Banana_45", string.Empty, 8, null),
				new Frame("Banana_46", string.Empty, 2, null),
				new Frame("Banana_47", string.Empty, 2, null),
				new Frame("Banana_48", string.Empty, 2, null),
				new Frame("Banana_45", string.Empty, 8, null),
				new Frame("Banana_44", string.Empty, 2, null),
				new Frame("Banana_43", string.Empty, 2, null),
				new Frame("Banana_49", string.Empty, 1, null),
				new Frame("Banana_50", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Banana_51", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.BestFriends_Puppy. The middle uses Puppy_01 to Puppy_24, and many of
	/// those name strings also appear in the puppy idle list. RunToIcon sits on a Pos1_09 entry
	/// placed between Puppy_09 and Puppy_10.
	/// </summary>
	private void BF_SetKingRunFramesInfo() {
		// The opening matches the DO, DF, MI, BV and HS lists up to Pos1_05 with 15; from there
		// the Puppy names take over.
		mBF_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Puppy_01", string.Empty, 1, null),
				new Frame("Puppy_02", string.Empty, 2, null),
				new Frame("Puppy_03", string.Empty, 2, null),
				new Frame("Puppy_04", string.Empty, 10, null),
				new Frame("Puppy_05", string.Empty, 1, null),
				new Frame("Puppy_06", string.Empty, 2, null),
				new Frame("Puppy_07", string.Empty, 2, null),
				new Frame("Puppy_08", string.Empty, 15, null),
				new Frame("Puppy_09", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Puppy_10", string.Empty, 1, null),
				new Frame("Puppy_11", string.Empty, 2, null),
				new Frame("Puppy_12", string.Empty, 2, null),
				new Frame("Puppy_13", string.Empty, 15, () => {
					// BF_Puppy_InteractWithKing fires on Puppy_13, the first entry after RunToIcon
					// that has a callback. This list has no sound callbacks.
					IconAnimation.Instance.BF_Puppy_InteractWithKing();
				}),
				new Frame("Puppy_14", string.Empty, 1, null),
				new Frame("Puppy_15", string.Empty, 2, null),
				new Frame("Puppy_16", string.Empty, 2, null),
				new Frame("Puppy_17", string.Empty, 20, null),
				new Frame("Puppy_18", string.Empty, 1, null),
				new Frame("Puppy_19", string.Empty, 2, null),
				new Frame("Puppy_20", string.Empty, 2, null),
				new Frame("Puppy_21", string.Empty, 15, null),
				new Frame("Puppy_22", string.Empty, 1, null),
				new Frame("Puppy_23", string.Empty, 2, null),
				new Frame("Puppy_24", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.DeepOcean_Lobster. RunToIcon is on Pos1_09, the interaction on
	/// Lobster_17 and RunBack on Pos1_10. Before the interaction, two callbacks act on the spin
	/// result's animated symbol and on sound.
	/// </summary>
	private void DO_SetKingRunFramesInfo() {
		// Lobster_21 and Lobster_22 alternate with 8 each before Lobster_24, Lobster_25,
		// Lobster_22 and Lobster_23 lead into RunBack.
		mDO_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Lobster_01", string.Empty, 2, null),
				new Frame("Lobster_02", string.Empty, 2, null),
				new Frame("Lobster_03", string.Empty, 8, null),
				new Frame("Lobster_04", string.Empty, 1, null),
				new Frame("Lobster_05", string.Empty, 2, null),
				new Frame("Lobster_06", string.Empty, 2, null),
				new Frame("Lobster_07", string.Empty, 15, () => {
					// Runs on Lobster_07, before the attack sound and the interaction. When
					// GetAnimatedSymbolSprite returns null, nothing happens and the list simply
					// continues.
					if (SpinResult.Instance.GetAnimatedSymbolSprite() != null) {
						// Assigns an empty sprite name to the existing object rather than removing
						// it. The RE list later changes the same kind of object by assigning an
						// atlas and a named sprite.
						SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = string.Empty;
					}
				}),
				new Frame("Lobster_08", string.Empty, 1, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level5LobsterAttack, 0f);}),
				new Frame("Lobster_09", string.Empty, 2, null),
				new Frame("Lobster_10", string.Empty, 2, null),
				new Frame("Lobster_11", string.Empty, 15, null),
				new Frame("Lobster_12", string.Empty, 1, null),
				new Frame("Lobster_13", string.Empty, 2, null),
				new Frame("Lobster_14", string.Empty, 2, null),
				new Frame("Lobster_15", string.Empty, 20, null),
				new Frame("Lobster_16", string.Empty, 1, null),
				new Frame("Lobster_17", string.Empty, 2, () => {
					// DO_Lobster_InteractWithKing runs on Lobster_17, after the
					// Level5LobsterAttack sound started on Lobster_08. That sound has no StopSound
					// in this list.
					IconAnimation.Instance.DO_Lobster_InteractWithKing();
				}),
				new Frame("Lobster_18", string.Empty, 2, null),
				new Frame("Lobster_19", string.Empty, 15, null),
				new Frame("Lobster_20", string.Empty, 1, null),
				new Frame("Lobster_21", string.Empty, 8, null),
				new Frame("Lobster_22", string.Empty, 8, null),
				new Frame("Lobster_21", string.Empty, 8, null),
				new Frame("Lobster_22", string.Empty, 8, null),
				new Frame("Lobster_21", string.Empty, 8, null),
				new Frame("Lobster_24", string.Empty, 2, null),
				new Frame("Lobster_25", string.Empty, 2, null),
				new Frame("Lobster_22", string.Empty, 2, null),
				new Frame("Lobster_23", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.Pirates_Pirate. Pirate names replace the Pos1 approach after Pos1_03.
	/// RunToIcon is on Pirate_18 and the interaction on the very next entry, the smallest gap
	/// between the two of any level list. RunBack is on Pirate_29. The closing Pos1_12 to Pos1_14
	/// entries use 1 where the other lists use 2.
	/// </summary>
	private void PI_SetKingRunFramesInfo() {
		// This list has no sound callbacks; its only callbacks are RunToIcon, the captain
		// interaction and RunBack.
		mPI_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pirate_01", string.Empty, 1, null),
				new Frame("Pirate_02", string.Empty, 1, null),
				new Frame("Pirate_03", string.Empty, 1, null),
				new Frame("Pirate_04", string.Empty, 15, null),
				new Frame("Pirate_05", string.Empty, 1, null),
				new Frame("Pirate_06", string.Empty, 1, null),
				new Frame("Pirate_07", string.Empty, 1, null),
				new Frame("Pirate_08", string.Empty, 4, null),
				new Frame("Pirate_09", string.Empty, 1, null),
				new Frame("Pirate_10", string.Empty, 1, null),
				new Frame("Pirate_11", string.Empty, 1, null),
				new Frame("Pirate_12", string.Empty, 15, null),
				new Frame("Pirate_13", string.Empty, 1, null),
				new Frame("Pirate_14", string.Empty, 1, null),
				new Frame("Pirate_15", string.Empty, 1, null),
				new Frame("Pirate_16", string.Empty, 8, null),
				new Frame("Pirate_17", string.Empty, 1, null),
				new Frame("Pirate_18", string.Empty, 1, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Pirate_19", string.Empty, 1, () => {
					// PI_Captain_InteractWithKing runs on Pirate_19, directly after RunToIcon.
					// Pirate_10 to Pirate_12 are then replayed, with Pirate_12 carrying 30.
					IconAnimation.Instance.PI_Captain_InteractWithKing();
				}),
				new Frame("Pirate_10", string.Empty, 1, null),
				new Frame("Pirate_11", string.Empty, 1, null),
				new Frame("Pirate_12", string.Empty, 30, null),
				new Frame("Pirate_20", string.Empty, 1, null),
				new Frame("Pirate_21", string.Empty, 1, null),
				new Frame("Pirate_22", string.Empty, 1, null),
				new Frame("Pirate_23", string.Empty, 1, null),
				new Frame("Pirate_22", string.Empty, 1, null),
				new Frame("Pirate_21", string.Empty, 1, null),
				new Frame("Pirate_22", string.Empty, 1, null),
				new Frame("Pirate_23", string.Empty, 15, null),
				new Frame("Pirate_24", string.Empty, 1, null),
				new Frame("Pirate_25", string.Empty, 2, null),
				new Frame("Pirate_26", string.Empty, 2, null),
				new Frame("Pirate_27", string.Empty, 15, null),
				new Frame("Pirate_28", string.Empty, 1, null),
				new Frame("Pirate_29", string.Empty, 1, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pirate_30", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 1, null),
				new Frame("Pos1_13", string.Empty, 1, null),
				new Frame("Pos1_14", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.DreamFeast_TurkeyLeg. It has the same Pos1 approach and return as DO,
	/// MI, BV and HS. Between them, Turkey_01 to Turkey_23 carry the interaction on Turkey_07 and
	/// the Level47KingGulp sound on Turkey_16, the same sound the JF list plays.
	/// </summary>
	private void DF_SetKingRunFramesInfo() {
		mDF_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Turkey_01", string.Empty, 2, null),
				new Frame("Turkey_02", string.Empty, 2, null),
				new Frame("Turkey_03", string.Empty, 15, null),
				new Frame("Turkey_04", string.Empty, 1, null),
				new Frame("Turkey_05", string.Empty, 2, null),
				new Frame("Turkey_06", string.Empty, 2, null),
				new Frame("Turkey_07", string.Empty, 15, () => {
					// DF_Turkey_InteractWithKing fires on Turkey_07, ahead of Turkey_11, which has
					// 30, the largest integer among the Turkey entries.
					IconAnimation.Instance.DF_Turkey_InteractWithKing();
				}),
				new Frame("Turkey_08", string.Empty, 1, null),
				new Frame("Turkey_09", string.Empty, 2, null),
				new Frame("Turkey_10", string.Empty, 2, null),
				new Frame("Turkey_11", string.Empty, 30, null),
				new Frame("Turkey_12", string.Empty, 1, null),
				new Frame("Turkey_13", string.Empty, 2, null),
				new Frame("Turkey_14", string.Empty, 2, null),
				new Frame("Turkey_15", string.Empty, 15, null),
				new Frame("Turkey_16", string.Empty, 1, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level47KingGulp, 0f);}),
				new Frame("Turkey_17", string.Empty, 2, null),
				new Frame("Turkey_18", string.Empty, 2, null),
				new Frame("Turkey_19", string.Empty, 15, null),
				new Frame("Turkey_20", string.Empty, 1, null),
				new Frame("Turkey_21", string.Empty, 2, null),
				new Frame("Turkey_22", string.Empty, 1, null),
				new Frame("Turkey_23", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.Millionaires_Trophy. The interaction on Trophy_07 calls
	/// MI_Horse_InteractWithKing, so the icon method name does not follow the clip name. This list
	/// has no sound callbacks.
	/// </summary>
	private void MI_SetKingRunFramesInfo() {
		mMI_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Trophy_01", string.Empty, 2, null),
				new Frame("Trophy_02", string.Empty, 2, null),
				new Frame("Trophy_03", string.Empty, 15, null),
				new Frame("Trophy_04", string.Empty, 1, null),
				new Frame("Trophy_05", string.Empty, 2, null),
				new Frame("Trophy_06", string.Empty, 2, null),
				new Frame("Trophy_07", string.Empty, 10, () => {
					// The only callback between RunToIcon and RunBack in this list.
					IconAnimation.Instance.MI_Horse_InteractWithKing();
				}),
				new Frame("Trophy_08", string.Empty, 1, null),
				new Frame("Trophy_09", string.Empty, 2, null),
				new Frame("Trophy_10", string.Empty, 2, null),
				new Frame("Trophy_11", string.Empty, 15, null),
				new Frame("Trophy_12", string.Empty, 1, null),
				new Frame("Trophy_13", string.Empty, 15, null),
				new Frame("Trophy_14", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.BeachVacation_Ball. Ball_06 and Ball_07 each appear twice. The second
	/// Ball_07 carries the interaction and is followed by Ball_08, which starts Level9DogGrowls.
	/// </summary>
	private void BV_SetKingRunFramesInfo() {
		mBV_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Ball_01", string.Empty, 2, null),
				new Frame("Ball_02", string.Empty, 2, null),
				new Frame("Ball_03", string.Empty, 15, null),
				new Frame("Ball_04", string.Empty, 1, null),
				new Frame("Ball_05", string.Empty, 2, null),
				new Frame("Ball_06", string.Empty, 2, null),
				new Frame("Ball_07", string.Empty, 4, null),
				new Frame("Ball_06", string.Empty, 6, null),
				new Frame("Ball_07", string.Empty, 15, () => {
					// BV_PetBall_InteractWithKing runs on the entry just before the growl sound,
					// so the interaction is always requested first.
					IconAnimation.Instance.BV_PetBall_InteractWithKing();
				}),
				new Frame("Ball_08", string.Empty, 1, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level9DogGrowls, 0f);}),
				new Frame("Ball_09", string.Empty, 2, null),
				new Frame("Ball_10", string.Empty, 2, null),
				new Frame("Ball_11", string.Empty, 15, null),
				new Frame("Ball_12", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.Hardship_Coin. Coin names sit between RunToIcon on Pos1_09 and RunBack
	/// on Pos1_10. The interaction on Coin_08 is followed by Level2Coin, started on Coin_09 with
	/// 0.3f and stopped on Coin_11, two entries later.
	/// </summary>
	private void HS_SetKingRunFramesInfo() {
		mHS_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Pos1_04", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 1, null),
				new Frame("Pos1_06", string.Empty, 1, null),
				new Frame("Pos1_07", string.Empty, 1, null),
				new Frame("Pos1_05", string.Empty, 15, null),
				new Frame("Pos1_08", string.Empty, 1, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Coin_01", string.Empty, 1, null),
				new Frame("Coin_02", string.Empty, 2, null),
				new Frame("Coin_03", string.Empty, 2, null),
				new Frame("Coin_04", string.Empty, 15, null),
				new Frame("Coin_05", string.Empty, 1, null),
				new Frame("Coin_06", string.Empty, 2, null),
				new Frame("Coin_07", string.Empty, 2, null),
				new Frame("Coin_08", string.Empty, 15, () => {
					// HS_Coin_InteractWithKing runs on Coin_08, so the coin sound starts on the
					// entry after it.
					IconAnimation.Instance.HS_Coin_InteractWithKing();
				}),
				new Frame("Coin_09", string.Empty, 1, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level2Coin, 0.3f);}),
				new Frame("Coin_10", string.Empty, 2, null),
				new Frame("Coin_11", string.Empty, 2, () => {SoundManager.Instance.StopSound(Sound.Level2Coin);}),
				new Frame("Coin_12", string.Empty, 30, null),
				new Frame("Coin_13", string.Empty, 1, null),
				new Frame("Coin_14", string.Empty, 15, null),
				new Frame("Coin_15", string.Empty, 1, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Returned for AnimClip.Revolution_Poster. This is the only level list with no IconAnimation
	/// interaction call; its middle callback edits the spin result's animated symbol directly.
	/// Poster_15 and Poster_16 alternate, with Level10CleanPoster started on the first Poster_15
	/// and stopped on the last.
	/// </summary>
	private void RE_SetKingRunFramesInfo() {
		// Poster_02 to Poster_04 appear both before and after RunToIcon on Pos1_09, with different
		// integers each time.
		mRE_KingRun_FramesInfo =
			new Frame[] {
				new Frame("Pos1_01", string.Empty, 30, null),
				new Frame("Pos1_02", string.Empty, 1, null),
				new Frame("Pos1_03", string.Empty, 15, null),
				new Frame("Poster_01", string.Empty, 1, null),
				new Frame("Poster_02", string.Empty, 2, null),
				new Frame("Poster_03", string.Empty, 2, null),
				new Frame("Poster_04", string.Empty, 12, null),
				new Frame("Poster_05", string.Empty, 2, null),
				new Frame("Pos1_09", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunToIcon),
				new Frame("Poster_02", string.Empty, 2, null),
				new Frame("Poster_03", string.Empty, 2, null),
				new Frame("Poster_04", string.Empty, 10, null),
				new Frame("Poster_06", string.Empty, 1, null),
				new Frame("Poster_07", string.Empty, 2, null),
				new Frame("Poster_08", string.Empty, 2, null),
				new Frame("Poster_09", string.Empty, 10, null),
				new Frame("Poster_10", string.Empty, 1, null),
				new Frame("Poster_11", string.Empty, 2, null),
				new Frame("Poster_12", string.Empty, 2, null),
				new Frame("Poster_13", string.Empty, 15, null),
				new Frame("Poster_14", string.Empty, 1, null),
				new Frame("Poster_15", string.Empty, 2, () => {SoundManager.Instance.PlaySoundInLevelAnimation(Sound.Level10CleanPoster, 0f);}),
				new Frame("Poster_16", string.Empty, 2, null),
				new Frame("Poster_15", string.Empty, 2, () => {
					// Changes the animated symbol on the second Poster_15, partway through the
					// Poster_15/Poster_16 alternation and while the cleaning sound is running. The
					// change is skipped when GetAnimatedSymbolSprite returns null.
					if (SpinResult.Instance.GetAnimatedSymbolSprite() != null) {
						// The atlas is assigned before the sprite name, so the name set next goes
						// with the atlas that ResourcesManager returns for
						// IconAnimation.Instance.wheelIconAltasName.
						SpinResult.Instance.GetAnimatedSymbolSprite().atlas = ResourcesManager.Instance.GetUIAtlas(IconAnimation.Instance.wheelIconAltasName);
						// The sprite name is a literal, not derived from the current symbol or
						// level.
						SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "OBJECT7_02";
					}
				}),
				new Frame("Poster_16", string.Empty, 2, null),
				new Frame("Poster_15", string.Empty, 2, null),
				new Frame("Poster_16", string.Empty, 2, null),
				new Frame("Poster_15", string.Empty, 2, () => {SoundManager.Instance.StopSound(Sound.Level10CleanPoster);}),
				new Frame("Poster_17", string.Empty, 1, null),
				new Frame("Poster_18", string.Empty, 2, null),
				new Frame("Poster_19", string.Empty, 2, null),
				new Frame("Poster_20", string.Empty, 20, null),
				new Frame("Poster_21", string.Empty, 2, null),
				new Frame("Pos1_10", string.Empty, 2, mAnimationManager.LevelAnimation_KingRunBack),
				new Frame("Pos1_11", string.Empty, 1, null),
				new Frame("Pos1_12", string.Empty, 2, null),
				new Frame("Pos1_13", string.Empty, 2, null),
				new Frame("Pos1_14", string.Empty, 2, null),
				new Frame("Pos1_12", string.Empty, 30, null)
			};
	}
	
	/// <summary>
	/// Four-entry list: _01 with 32, _02 with 2, _03 with 8, then _02 again with 4. It has the same
	/// shape and integers as the VeryHungry list.
	/// </summary>
	private void SetPuppyHungryFramesInfo() {
		mPuppyFramesHungryInfo =
			new Frame[] {
				new Frame("Puppy_Hungry_01", string.Empty, 32, null),
				new Frame("Puppy_Hungry_02", string.Empty, 2, null),
				new Frame("Puppy_Hungry_03", string.Empty, 8, null),
				new Frame("Puppy_Hungry_02", string.Empty, 4, null)
			};
	}
	
	/// <summary>
	/// Mirrors the Hungry list entry for entry, using Puppy_VeryHungry names.
	/// </summary>
	private void SetPuppyVeryHungryFramesInfo() {
		mPuppyFramesVeryHungryInfo =
			new Frame[] {
				new Frame("Puppy_VeryHungry_01", string.Empty, 32, null),
				new Frame("Puppy_VeryHungry_02", string.Empty, 2, null),
				new Frame("Puppy_VeryHungry_03", string.Empty, 8, null),
				new Frame("Puppy_VeryHungry_02", string.Empty, 4, null)
			};
	}
	
	/// <summary>
	/// Twenty entries in two passes. The first uses plain names up to Puppy_Happy_08 with 8, with
	/// Puppy_Happy_03-b appearing twice in a row. The second swaps in -b names for _03 to _06.
	/// Every entry other than the two _08 entries uses 2.
	/// </summary>
	private void SetPuppyHappyFramesInfo() {
		mPuppyFramesHappyInfo =
			new Frame[] {
				new Frame("Puppy_Happy_01", string.Empty, 2, null),
				new Frame("Puppy_Happy_02", string.Empty, 2, null),
				new Frame("Puppy_Happy_03", string.Empty, 2, null),
				new Frame("Puppy_Happy_03-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_03-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_04", string.Empty, 2, null),
				new Frame("Puppy_Happy_05", string.Empty, 2, null),
				new Frame("Puppy_Happy_06", string.Empty, 2, null),
				new Frame("Puppy_Happy_07", string.Empty, 2, null),
				new Frame("Puppy_Happy_08", string.Empty, 8, null),
				new Frame("Puppy_Happy_07", string.Empty, 2, null),
				new Frame("Puppy_Happy_01", string.Empty, 2, null),
				new Frame("Puppy_Happy_02", string.Empty, 2, null),
				new Frame("Puppy_Happy_03-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_04-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_05-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_06-b", string.Empty, 2, null),
				new Frame("Puppy_Happy_07", string.Empty, 2, null),
				new Frame("Puppy_Happy_08", string.Empty, 8, null),
				new Frame("Puppy_Happy_07", string.Empty, 2, null)
			};
	}
	
	/// <summary>
	/// Twelve entries in two passes of six. The second pass uses -b names for _03 to _05. The _04
	/// entries use 8 and all the others use 4.
	/// </summary>
	private void SetPuppySadFramesInfo() {
		mPuppyFramesSadInfo =
			new Frame[] {
				new Frame("Puppy_Sad_01", string.Empty, 4, null),
				new Frame("Puppy_Sad_02", string.Empty, 4, null),
				new Frame("Puppy_Sad_03", string.Empty, 4, null),
				new Frame("Puppy_Sad_04", string.Empty, 8, null),
				new Frame("Puppy_Sad_05", string.Empty, 4, null),
				new Frame("Puppy_Sad_06", string.Empty, 4, null),
				new Frame("Puppy_Sad_01", string.Empty, 4, null),
				new Frame("Puppy_Sad_02", string.Empty, 4, null),
				new Frame("Puppy_Sad_03-b", string.Empty, 4, null),
				new Frame("Puppy_Sad_04-b", string.Empty, 8, null),
				new Frame("Puppy_Sad_05-b", string.Empty, 4, null),
				new Frame("Puppy_Sad_06", string.Empty, 4, null)
			};
	}
	
	/// <summary>
	/// Twenty entries: three identical blocks of _01 with 30, _02 with 15, _03 with 15 and _02 with
	/// 8, followed by two shorter blocks built on _01, _04 and _05.
	/// </summary>
	private void SetPuppyStarvingFramesInfo() {
		mPuppyFramesStarvingInfo =
			new Frame[] {
				new Frame("Puppy_Starving_01", string.Empty, 30, null),
				new Frame("Puppy_Starving_02", string.Empty, 15, null),
				new Frame("Puppy_Starving_03", string.Empty, 15, null),
				new Frame("Puppy_Starving_02", string.Empty, 8, null),
				new Frame("Puppy_Starving_01", string.Empty, 30, null),
				new Frame("Puppy_Starving_02", string.Empty, 15, null),
				new Frame("Puppy_Starving_03", string.Empty, 15, null),
				new Frame("Puppy_Starving_02", string.Empty, 8, null),
				new Frame("Puppy_Starving_01", string.Empty, 30, null),
				new Frame("Puppy_Starving_02", string.Empty, 15, null),
				new Frame("Puppy_Starving_03", string.Empty, 15, null),
				new Frame("Puppy_Starving_02", string.Empty, 8, null),
				new Frame("Puppy_Starving_01", string.Empty, 8, null),
				new Frame("Puppy_Starving_04", string.Empty, 4, null),
				new Frame("Puppy_Starving_05", string.Empty, 15, null),
				new Frame("Puppy_Starving_04", string.Empty, 8, null),
				new Frame("Puppy_Starving_01", string.Empty, 8, null),
				new Frame("Puppy_Starving_04", string.Empty, 4, null),
				new Frame("Puppy_Starving_05", string.Empty, 8, null),
				new Frame("Puppy_Starving_04", string.Empty, 4, null)

			};
	}
}
