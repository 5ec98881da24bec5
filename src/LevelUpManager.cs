/*
 * Turns a player's total spun credits into a level, then looks up everything tied to that level in
 * fixed tables of 10 episodes by 5 levels. A lazily built single instance fills all tables once,
 * and the static entry points run each lookup against it. GetAchievedLevel is the core step: it
 * counts how many cumulative experience thresholds the credits have reached. Most other lookups
 * index their table with that level as [level / 5][level % 5], and some subtract one first.
 * IsLevelUp compares the level from a previously stored XP with the current one, and
 * InvokeLevelUpEvent hands a fresh GetCurrentLevelProperties snapshot to each subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;

//升级奖励
public class LevelUpManager {
	private const int NIL=0;

	//每个章节有5关
	private const int LEVEL_AMOUNT_IN_EPISODE = 5;

	//每一个章节都有该章节的bet范围
	private List<int>[][] AllLevelBetRange;
	//每一章节的每一个bet值
	private int[] AllEpisodeBet;
	//每一章节的最大bet
	private int[] AllEpisodeMaxBet;
	//每一关的最大bet
	private int[][] AllLevelMaxBet;
	//每上升一级，所获得的奖励
	private int[][] AllLevelUpRewards;
	//从第一关至当前关，累计的xp经验
	private int[][] AllLevelUpExperiences;
	//升级可以得到gem数量
	private int[][] AllLevelUpGems;
	/// <summary>
	/// Item unlocked on reaching a level, stored one slot before that level (see
	/// GetLevelUpUnlockItem).
	/// </summary>
	private UnlockItem[][] AllLevelUpUnlockItems;
	//每一关每小时可以领取的bonus
	private int[][] AllLevelHourlyBonus;

	//升级界面，要显示 哪一个 自动按钮 
	private AutoOptionScope autoOptionScope = null;

	private static LevelUpManager instance=null;
	/// <summary>
	/// Built on first access, and Init fills every table before the instance is returned, so the
	/// getters below always find their arrays set.
	/// </summary>
	private static LevelUpManager Instance {
		get {
			if (instance == null) {
				instance = new LevelUpManager();
				instance.Init ();
			}
			return instance;
		}
	}


	private void Init () {
		autoOptionScope = new AutoOptionScope ();
		InitAllLevelBetRangeList ();
		InitAllEpisodeBet ();
		InitAllEpisodeMaxBet ();
		InitAllLevelMaxBet ();
		InitAllLevelUpRewards ();
		InitAllLevelUpExperiences ();
		InitAllLevelGems ();
		InitAllHourlyBonus ();
		InitLevelUpUnlcokItems ();
	}

	public delegate void OnLevelUpCallback(LevelProperties levelProperities);
	//每一次升级，播放动画，改变等级，让玩家升级，等。
	public static event OnLevelUpCallback OnLevelUpEvent;

	//返回当前的等级信息
	public static LevelProperties GetCurrentLevelProperties() {
		// Level, episode and progress are all derived from this one total, read once so they agree
		// with each other.
		int totalSpinedChips = LocalUserAccount.GetInstance ().totalspinedcredits;
		int achievedLevel = Instance.GetAchievedLevel (totalSpinedChips);
		int achievedEpisode = Instance.GetAchievedEpisode (achievedLevel);
		List<int> betRangeList = Instance.GetBetRangeList (achievedLevel, LevelManager.Instance.CurrentLevel.Index);
		// Rewards, gems and unlock item describe the level just reached. ExperienceToNextLevel is
		// the cumulative total for the next level, not the amount still missing.
		// AllEpisodeBetArray is the table array itself, so changing it changes what later calls
		// return. The reward lookups need a level of at least 1, which any non-negative total
		// gives.
		return new LevelProperties {
			Level = achievedLevel,
			AchievedEpisode = achievedEpisode,
			AutoOptionList = Instance.autoOptionScope.GetAutoOption(achievedLevel),
			ActiveAutoAmount = Instance.autoOptionScope.GetActiveOptionAmount(achievedLevel),
			BetRangeList = betRangeList,
			HourlyBonus = Instance.GetLevelUpHourlyBonus (achievedLevel),
			LevelUpRewards = Instance.GetLevelUpRewards (achievedLevel),
			LevelUpGems = Instance.GetLevelUpGems (achievedLevel),
			UnlockItem = Instance.GetLevelUpUnlockItem(achievedLevel),
			ExperienceToNextLevel = Instance.GetLevelUpExperience (achievedLevel),
			ExperienceToNextEpisode = Instance.GetEpisodeUpExperience (achievedLevel),
			Progress = Instance.GetLevelUpProgress (totalSpinedChips),
			EpisodeMaxBet = Instance.GetEpisodeMaxBet (achievedLevel),
			AllEpisodeBetArray = Instance.GetAllEpisodeBet ()
		};
	}

	//找到了，就升级，没找到，就不升级
	public static bool IsLevelUp () {
		//当处于freespin中，天王老子来了都不升级
		if (FreeSpinManager.Instance.IsInFreeSpin ()) {
			// During free spins no level-up is reported, even if the credits crossed a threshold.
			return false;
		}

		//找上一次触发的积分
		int previousXP = GamePlayer.Instance.GetPreviousXP ();
		//取本地的积分
		int totalSpinedChips = LocalUserAccount.GetInstance ().totalspinedcredits;
		//根据之前的xp获得等级
		int previousLevel = Instance.GetAchievedLevel (previousXP);

		//根据目前积分，计算当前等级
		int achievedLevel = Instance.GetAchievedLevel (totalSpinedChips);

		//若大于之前的等级，则升级
		return achievedLevel > previousLevel;
	}

	//根据每一关的等级，返回章节数
	private int GetAchievedEpisode (int achievedLevel) {
		// Episodes are 1-based: levels 0–4 give 1 and 5–9 give 2, so level 5 → 5/5+1 = 2.
		return achievedLevel/LEVEL_AMOUNT_IN_EPISODE + 1;
	}

	//从当前章节 (当前获得的等级，等于0级，1级，2级，..) 到下一级，所需要升级的经验
	private int GetLevelUpExperience(int level) {
		// The level equals the count of reached thresholds, so flat index `level` holds the
		// cumulative total needed for level+1: level 2 → [0][2] = 300 credits in total.
		return AllLevelUpExperiences [level/LEVEL_AMOUNT_IN_EPISODE] [level%LEVEL_AMOUNT_IN_EPISODE];
	}

	//从当前章节到下一章节，所需要升级的经验
	private int GetEpisodeUpExperience(int level) {
		// Last entry of the level's row, which is the total that reaches the next multiple of 5:
		// level 2 → 960 (level 5, episode 2), and level 5 → 4000.
		return AllLevelUpExperiences [level/LEVEL_AMOUNT_IN_EPISODE].Last();
	}

	private int[] GetAllEpisodeBet (){
		return AllEpisodeBet;
	}

	//当前章节的最大bet值
	private int GetEpisodeMaxBet (int level) {
		// One value per episode row: level 12 → row 2 → 10.
		return AllEpisodeMaxBet [level/LEVEL_AMOUNT_IN_EPISODE];
	}

	//返回当前等级的升级进度
	private float GetLevelUpProgress(int totalSpinedChips) {
		//根据当前积分，目前获得的等级
		int achievedLevel = GetAchievedLevel (totalSpinedChips);

		float progress = 0;
		// Fraction of the way from the threshold of the current level to the next one: 200 credits
		// give level 2, so (200 - 150) / (300 - 150) ≈ 0.33. At or past the final table value it
		// reports 0. It reads the entry before the current level, so it needs level ≥ 1, which
		// holds for any non-negative total.
		if (totalSpinedChips >= this.AllLevelUpExperiences.Last ().Last ()) { //当处于最后一个level时
			
			progress = 0;

		} else {

			//（已经花的总积分）- （获得当前等级的积分总和），看占多少百分比
			progress = (totalSpinedChips - this.AllLevelUpExperiences [(achievedLevel - 1) / LEVEL_AMOUNT_IN_EPISODE] [(achievedLevel - 1) % LEVEL_AMOUNT_IN_EPISODE]) / (float)(this.AllLevelUpExperiences [achievedLevel / LEVEL_AMOUNT_IN_EPISODE] [achievedLevel % LEVEL_AMOUNT_IN_EPISODE] - this.AllLevelUpExperiences [(achievedLevel - 1) / LEVEL_AMOUNT_IN_EPISODE] [(achievedLevel - 1) % LEVEL_AMOUNT_IN_EPISODE]);

		}

		return progress;
	}
		
	public static void InvokeLevelUpEvent () {
		// This check avoids scheduling work when nobody listens. The check inside is repeated
		// because subscribers may leave between scheduling and running the action.
		if (OnLevelUpEvent != null) {
			ExecuteTimer.ExecuteInMainThread (() => {
				if (OnLevelUpEvent == null) {
					return;
				}
				// Built once and shared by every subscriber.
				LevelProperties levelProperities = LevelUpManager.GetCurrentLevelProperties ();
				// Each delegate is called separately with its own catch, so one failing subscriber
				// does not stop the rest; its failure is only logged.
				foreach (OnLevelUpCallback callback in OnLevelUpEvent.GetInvocationList()) {
					try {
						callback (levelProperities);
					} catch (Exception e) {
						Logger.LogWarning(e);
					}
				}
			});
		}
	}

	//根据累积的总积分，查看获得的章节和关卡级别，注：每一关都有level index, episode index
	private int GetAchievedLevel(int spinedCredits) {

		// The thresholds are cumulative and ascending, so the level is the number of them the
		// credits have reached. The outer loop picks the row whose predecessor's last value was
		// reached, and the inner loop counts reached entries in that row, checking columns 0–3.
		// Examples: 0 → 1, 150 → 2, 1000 → 5 (row 1, none of its entries reached). Negative
		// credits give 0, and because the very last table value is never checked, the result tops
		// out at 49.
		int currentEps = 0;
		int currentLevelIndex = 0;

		//check current eps
		for (int i = AllLevelUpExperiences.Length - 1; i >= 1; i--) {
			// Column 4 is the last level of the previous episode, and reaching it moves the
			// credits into episode i.
			if(spinedCredits >= AllLevelUpExperiences[i-1][4]) {
				currentEps = i; 
				break;
			}
		}

		//check current lvl
		for (int j = AllLevelUpExperiences [currentEps].Length - 1; j >= 1; j--) {
			// Reaching column j-1 means j levels of this row are done.
			if (spinedCredits >= AllLevelUpExperiences [currentEps] [j - 1]) {
				currentLevelIndex = j;
				break;
			}
		}

		//根据章节和关数，计算出最终的等级
		int level = currentEps*LEVEL_AMOUNT_IN_EPISODE + currentLevelIndex;

		return level;
	}

	//根据当前关卡和章节，判断bet 范围
	private List<int> GetBetRangeList (int currentLevel, int currentEpisode) {
		int achievedEpisode = GetAchievedEpisode (currentLevel);
		// The same [level / 5][level % 5] lookup as the other tables: level 3 → {1, 2}, and level
		// 0 gives null.
		return AllLevelBetRange [currentLevel/LEVEL_AMOUNT_IN_EPISODE] [currentLevel%LEVEL_AMOUNT_IN_EPISODE];
	}

	//返回升到某一级时给予的奖励
	private int GetLevelUpRewards (int currentLevelInEpisode) {
		// Rewards are stored one slot before their level, so level 7 reads [1][1] = 500 and level
		// 1 reads [0][0] = 0; the level must be at least 1.
		currentLevelInEpisode--;
		return AllLevelUpRewards [currentLevelInEpisode / LEVEL_AMOUNT_IN_EPISODE][currentLevelInEpisode%LEVEL_AMOUNT_IN_EPISODE];
	}

	//返回升到某一级时给予的宝石
	private int GetLevelUpGems (int currentLevelInEpisode) {
		// Shifted by one like the rewards: level 4 reads [0][3] = 5.
		currentLevelInEpisode--;
		return AllLevelUpGems [currentLevelInEpisode / LEVEL_AMOUNT_IN_EPISODE] [currentLevelInEpisode % LEVEL_AMOUNT_IN_EPISODE];
	}

	//返回某一级的每小时奖励
	private int GetLevelUpHourlyBonus (int currentLevelInEpisode) {
		// Not shifted: level 10 reads [2][0] = 300, and level 11 reads [2][1] = 800.
		return AllLevelHourlyBonus [currentLevelInEpisode / LEVEL_AMOUNT_IN_EPISODE] [currentLevelInEpisode % LEVEL_AMOUNT_IN_EPISODE];
	}

	//返回升到某一级时解锁的内容
	private UnlockItem GetLevelUpUnlockItem (int currentLevelInEpisode) {
		// Shifted by one: level 5 reads [0][4], NextEpisode, matching the episode change at level
		// 5.
		currentLevelInEpisode--;
		return AllLevelUpUnlockItems [currentLevelInEpisode / LEVEL_AMOUNT_IN_EPISODE] [currentLevelInEpisode % LEVEL_AMOUNT_IN_EPISODE];
	}

	private void InitAllLevelBetRangeList () {
		// Indexed by level with no shift, so [0][0] (level 0) is null while every level from 1 has
		// a list.
		this.AllLevelBetRange = new List<int>[][] {
			new List<int>[]        {null,                new List<int>(new[] {1})       ,new List<int>(new[] {1}),           new List<int>(new[] {1, 2}),           new List<int>(new[] {1, 2})},
			new List<int>[]        { new List<int>(new[] {1, 2}),    new List<int>(new[] {1, 2})     ,new List<int>(new[] {1, 2}),          new List<int>(new[] {1, 2, 5}),        new List<int>(new[] {1, 2, 5})},
			new List<int>[]        { new List<int>(new[] {1, 2, 5}), new List<int>(new[] {1, 2, 5})  ,new List<int>(new[] {1, 2, 5}),       new List<int>(new[] {1, 2, 5, 10}),    new List<int>(new[] {1, 2, 5, 10})},
			new List<int>[]        { new List<int>(new[] {1, 2, 5, 10}), new List<int>(new[] {1, 2, 5, 10}),new List<int>(new[] {1, 2, 5, 10}),      new List<int>(new[] {1, 2, 5, 10, 15}),new List<int>(new[] {1, 2, 5, 10, 15})},
			new List<int>[]        { new List<int>(new[] {1, 2, 5, 10, 15}),new List<int>(new[] {1, 2, 5, 10, 15}),new List<int>(new[] {1, 2, 5, 10, 15}),new List<int>(new[] {1, 2, 5, 10, 15, 20}),new List<int>(new[] {1, 2, 5, 10, 15, 20})},
			new List<int>[]        { new List<int>(new[] {1, 2, 5, 10, 15, 20}),new List<int>(new[] {1, 2, 5, 10, 15, 20}),new List<int>(new[] {1, 2, 5, 10, 15, 20}),new List<int>(new[] {2, 5, 10, 15, 20, 25}),new List<int>(new[] {2, 5, 10, 15, 20, 25})},
			new List<int>[]        { new List<int>(new[] {2, 5, 10, 15, 20, 25}),new List<int>(new[] {2, 5, 10, 15, 20, 25}),   new List<int>(new[] {2, 5, 10, 15, 20, 25}),  new List<int>(new[] {5, 10, 15, 20, 25, 30}),   new List<int>(new[] {5, 10, 15, 20, 25, 30})},
			new List<int>[]        { new List<int>(new[] {5, 10, 15, 20, 25, 30}),new List<int>(new[] {5, 10, 15, 20, 25, 30}),new List<int>(new[] {5, 10, 15, 20, 25, 30}),new List<int>(new[] {5, 10, 15, 20, 30, 40}),new List<int>(new[] {5, 10, 15, 20, 30, 40}) },
			new List<int>[]        { new List<int>(new[] {5, 10, 15, 20, 30, 40}),new List<int>(new[] {5, 10, 15, 20, 30, 40}),new List<int>(new[] {5, 10, 15, 20, 30, 40}),new List<int>(new[] {5, 10, 20, 30, 40, 50}), new List<int>(new[] {5, 10, 20, 30, 40, 50})},
			new List<int>[]        { new List<int>(new[] {5, 10, 20, 30, 40, 50}),new List<int>(new[] {5, 10, 20, 30, 40, 50}),   new List<int>(new[] {5, 10, 20, 30, 40, 50}),  new List<int>(new[] {5, 10, 20, 30, 50, 80}),  new List<int>(new[] {5, 10, 20, 30, 50, 80})}
		};
	}

	private void InitAllEpisodeBet () {
		// Every distinct bet value that appears anywhere in the ranges, in ascending order.
		this.AllEpisodeBet = new int[] {1, 2, 5, 10, 15, 20, 25, 30, 40, 50, 80};
	}

	private void InitAllEpisodeMaxBet () {
		// Largest bet in each episode's row of ranges: row 0 → 2, and row 9 → 80.
		this.AllEpisodeMaxBet = new int[] {2, 5, 10, 15, 20, 25, 30, 40, 50, 80};
	}

	private void InitAllLevelMaxBet () {
		// Each cell is the largest value of the matching bet range list, with 0 where that list is
		// null.
		this.AllLevelMaxBet = new int[][] {
			new int[] {0, 1, 1, 2, 2},
			new int[] {2, 2, 2, 5, 5},
			new int[] {5, 5, 5, 10, 10},
			new int[] {10, 10, 10, 15, 15},
			new int[] {15, 15, 15, 20, 20},
			new int[] {20, 20, 20, 25, 25},
			new int[] {25, 25, 25, 30, 30},
			new int[] {30, 30, 30, 40, 40},
			new int[] {40, 40, 40, 50, 50},
			new int[] {50, 50, 50, 80, 80}
		};
	}
		
	//10个章节，每一关给予的奖励
	private void InitAllLevelUpRewards () {
		// Reward for reaching a level, read at index level - 1: level 50 would read the 6000 in
		// the last cell.
		this.AllLevelUpRewards = new int[][] {
			new int[] {0, 50, 50, 50, 50},
			new int[] {50, 500, 50, 50, 150},
			new int[] {150, 750, 150, 150, 150},
			new int[] {150, 1000, 150, 150, 300},
			new int[] {300, 1200, 300, 300, 300},
			new int[] {300, 1500, 300, 300, 450},
			new int[] {450, 2000, 450, 450, 450},
			new int[] {450, 2500, 450, 450, 800},
			new int[] {800, 3000, 800, 800, 800},
			new int[] {800, 800, 800, 800, 6000}
		};
	}

	//10个章节，每一关给予的宝石
	private void InitAllLevelGems () {
		// Only column 3 is nonzero, so after the one-slot shift gems come on levels 4, 9, 14, …
		// 49.
		this.AllLevelUpGems = new int[][] {
			new int[] {0, 0, 0, 5, 0},
			new int[] {0, 0, 0, 5, 0},
			new int[] {0, 0, 0, 5, 0},
			new int[] {0, 0, 0, 5, 0},
			new int[] {0, 0, 0, 10, 0},
			new int[] {0, 0, 0, 10, 0},
			new int[] {0, 0, 0, 20, 0},
			new int[] {0, 0, 0, 20, 0},
			new int[] {0, 0, 0, 30, 0},
			new int[] {0, 0, 0, 30, 0}
		};
	}

	//从第一关到第（当前索引值）的，所需要的对应的总累计经验
	private void InitAllLevelUpExperiences () {
		// Cumulative totals in ascending order: the entry at flat index k is the total needed to
		// reach level k+1. GetAchievedLevel's top-down search relies on that order.
		this.AllLevelUpExperiences = new int[][] {
			new int[] {0, 150, 300, 600, 960}, //5
			new int[] {1380, 1860, 2400, 3150, 4000}, //10
			new int[] {5100, 6300, 7600, 9100, 10900}, //15
			new int[] {13000, 15400, 18100, 20800, 23500}, //20
			new int[] {26700, 30300, 34300, 38500, 42700}, //25
			new int[] {46900, 51700, 57100, 63100, 69100}, //30
			new int[] {75100, 81900, 89400, 97500, 105600}, //35
			new int[] {113700, 122000, 132000, 143000, 154000}, //40
			new int[] {165000, 177000, 190000, 203000, 217000}, //45
			new int[] {231000, 245000, 260000, 280000, 300000}  //50
		};
	}

	//10个章节，每一关给予的hourly bonus
	private void InitAllHourlyBonus () {
		// Read at index level, with no shift.
		this.AllLevelHourlyBonus = new int[][] {
			new int[] {300, 300, 300, 300, 300},
			new int[] {300, 300, 300, 300, 300},
			new int[] {300, 800, 800, 800, 800},
			new int[] {800, 800, 800, 800, 800},
			new int[] {800, 1500, 1500, 1500, 1500},
			new int[] {1500, 1500, 1500, 1500, 1500},
			new int[] {1500, 3000, 3000, 3000, 3000},
			new int[] {3000, 3000, 3000, 3000, 3000},
			new int[] {3000, 5000, 5000, 5000, 5000},
			new int[] {5000, 5000, 8000, 8000, 8000}
		};
	}

	private void InitLevelUpUnlcokItems() {
		// Read at index level - 1. Column 3 (Gems) lines up with the gem table's only nonzero
		// column, and column 4 is NextEpisode in every row, at the levels where the episode number
		// rises.
		this.AllLevelUpUnlockItems = new UnlockItem[][] {
			new UnlockItem[] {UnlockItem.NA, UnlockItem.InviteFriend, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.MaxAutoSpin, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.HourlyBonus, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.MaxAutoSpin, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.HourlyBonus, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.MaxAutoSpin, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.HourlyBonus, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.MaxAutoSpin, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.HourlyBonus, UnlockItem.MoneyRain, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode},
			new UnlockItem[] {UnlockItem.MaxAutoSpin, UnlockItem.HourlyBonus, UnlockItem.MaxBet, UnlockItem.Gems, UnlockItem.NextEpisode}
		};
	}
}
