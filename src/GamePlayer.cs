/*
 * Keeps the player's wallet and per-spin state in step with the LocalUserAccount singleton.
 * Purchase, cost and bonus methods adjust a running total and its matching Delta counter, raise
 * one of three static UI events, and sync the account. A spin runs in order. StartSpin registers
 * OnGetSpinResult, then ProcessBonusGameBeforeSpin deducts the bet and applies any active Strike
 * or Trick power, then the reels start. When Slots calls back, OnGetSpinResult sums the payline
 * wins, scales them by betPerLine, and caches the bonus and free-spin results for the getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lazily created singleton behind Instance. Balances live on LocalUserAccount, so this class
/// holds only the current spin's bet, win and cached results.
/// </summary>
public class GamePlayer
{
    private static GamePlayer mInstance;
    private bool isFreeSpin;
    public Action buyCoinAction;
    /// <summary>
    /// These are static, so subscribers outlive InitInstance. They are raised only through the
    /// guarded Update methods below.
    /// </summary>
    public static Action OnSlotsUIDataUpdated;
    public static Action OnStrikeWeaponDataUpdated;
    public static Action OnPuppyTrickDataUpdated;
    /// <summary>
    /// Holds the totalspinedcredits value captured before this spin's charge and bonus XP are
    /// added; it is exposed by GetPreviousXP.
    /// </summary>
    private int previousXP;
    /// <summary>
    /// Recomputed on every StartSpin and passed to SetWinRateTable. It can be true only while
    /// exactly four lights are held.
    /// </summary>
    private bool shouldSlowDownFreeSpins;

    /// <summary>
    /// An active power may multiply betPerLine after totalBet is fixed. totalBet is therefore what
    /// was charged, while betPerLine is the factor applied to payline wins.
    /// </summary>
    private int betPerLine;
    private int paylineCount;
    private int totalBet;
    private int totalWin;
    private PayLine[] resultPaylines;
    private BonusResult bonusResult;
    private FreeSpinResult freeSpinResult;

    private bool isShouldUpdateDailyBonusTime = true;

    private GamePlayer()
    {
    }

    public static bool IsFirstSync = true;

    public static void UpdateSlotsUIData()
    {
        if (OnSlotsUIDataUpdated != null)
        {
            // A throwing subscriber is logged as a warning instead of propagating to the wallet
            // method that called this. Handlers later in the delegate's invocation list are not
            // run for that call.
            try
            {
                OnSlotsUIDataUpdated();
            }
            catch (Exception e)
            {
                Logger.LogWarning(e);
            }
        }
    }

    public static void UpdateStrikeWeaponData()
    {
        if (OnStrikeWeaponDataUpdated != null)
        {
            // Same guarded invoke as UpdateSlotsUIData, for weapon-count listeners.
            try
            {
                OnStrikeWeaponDataUpdated();
            }
            catch (Exception e)
            {
                Logger.LogWarning(e);
            }
        }
    }

    public static void UpdatePuppyTrickData()
    {
        if (OnPuppyTrickDataUpdated != null)
        {
            // Same guarded invoke, for trick-count listeners.
            try
            {
                OnPuppyTrickDataUpdated();
            }
            catch (Exception e)
            {
                Logger.LogWarning(e);
            }
        }
    }

    /// <summary>
    /// 更新存在本地的account信息
    /// 购买点数
    /// </summary>
    public void BuyCoinToAccount(int coins)
    {
        // PayHelper records the result before the friend check, so it runs for every purchase.
        PayHelper.SetPayResult(coins);
        // A purchase made for a friend leaves the local credit totals untouched; only the
        // first-deal flag below changes.
        if (!PayHelper.IsPayForFriend)
        {
            LocalUserAccount.GetInstance().DeltaBoughtCredits += coins;
            LocalUserAccount.GetInstance().totalboughtcredits += coins;
            LocalUserAccount.GetInstance().totalcurrentcredits += coins;
            UpdateSlotsUIData();
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
        }

        // This flag is cleared for friend purchases too, followed by a second sync.
        LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips = false;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }
    /// <summary>
    /// 购买GEMS
    /// </summary>
    public void BuyGemsToAccount(int gems)
    {
        PayHelper.SetPayResult(gems);
        // For an unlock or king-weapon purchase, the matching product is granted, and its price
        // (BasePrice times Global.GetPriceMultiple()) is subtracted from the gems bought. For
        // example, 50 gems with base 10 at multiple 2 credits 30 gems. If no product matches,
        // nothing is subtracted and index 0 receives the pack.
        if(PayHelper.IAPItemUse == IAPItemUse.Use_Unlock)
        {
            int buyGemsValue = 0;
            int productPosition = 0;
            // Takes the first product whose package size is the trick/weapon pack and whose name
            // equals the reward of the current trick type.
            foreach (Constants.ExchangeProperty product in Constants.ExchangeProperties.Values)
            {
                if (product.PackageNum == Global.ExchangeTrickOrWeaponPack)
                {
                    if (product.ProductName.Equals(
                            Constants.PuppyTrickRewards[
                                PuppyTricksHelper.Instance.GetTrickType()].Name))
                    {
                        buyGemsValue = product.BasePrice * Global.GetPriceMultiple();
                        productPosition = product.PositionInDBArray;
                        break;
                    }
                }
            }
            BuyTrickToAccount(productPosition, Global.ExchangeTrickOrWeaponPack);
            gems -= buyGemsValue;
        }
        else if(PayHelper.IAPItemUse == IAPItemUse.Use_GetKingWeapon)
        {
            int buyGemsValue = 0;
            int productPosition = 0;
            // The same lookup, keyed on the current strike type's reward.
            foreach (Constants.ExchangeProperty product in Constants.ExchangeProperties.Values)
            {
                if (product.PackageNum == Global.ExchangeTrickOrWeaponPack)
                {
                    if (product.ProductName.Equals(
                            Constants.StikeBackRewards[
                                StrikeBackHelper.Instance.GetStrikeType()].Name))
                    {
                        buyGemsValue = product.BasePrice*Global.GetPriceMultiple();
                        productPosition = product.PositionInDBArray;
                        break;
                    }
                }
            }
            BuyWeaponToAccount(productPosition, Global.ExchangeTrickOrWeaponPack);
            gems -= buyGemsValue;
        }

        // Only the gems left after any product price reach the bought totals and the balance.
        LocalUserAccount.GetInstance().DeltaBoughtGems += gems;
        LocalUserAccount.GetInstance().totalboughtgems += gems;
        LocalUserAccount.GetInstance().totalcurrentgems += gems;
        UpdateSlotsUIData();

        LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems = false;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// 更新存在本地的account信息
    /// 购买武器
    /// </summary>   
    public void BuyWeaponToAccount(int weaponTypeIndex, int weaponCount)
    {
        // The index addresses both per-type lists, so it must be in range for each; both grow by
        // the same count.
        LocalUserAccount.GetInstance().DeltaBoughtWeaponsNum[weaponTypeIndex] += weaponCount;
        LocalUserAccount.GetInstance().AllWeaponsCount[weaponTypeIndex] += weaponCount;

        UpdateStrikeWeaponData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// 更新存在本地的account信息
    /// 购买技能
    /// </summary>
    public void BuyTrickToAccount(int trickTypeIndex, int trickCount)
    {
        // Same pattern as BuyWeaponToAccount, refreshing trick listeners instead.
        LocalUserAccount.GetInstance().DeltaBoughtTricksNum[trickTypeIndex] += trickCount;
        LocalUserAccount.GetInstance().AllTricksCount[trickTypeIndex] += trickCount;


        UpdatePuppyTrickData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// 更新存在本地的account信息
    /// 升级
    /// </summary>
    public void UpdateExperienceToAccount(int experienceToNextEposode)
    {       
        // Sets totalspinedcredits to an absolute value and adds the difference to DeltaFreeXP. For
        // example, 1200 against a current 1000 adds 200, and a lower value adds a negative delta.
        LocalUserAccount.GetInstance().DeltaFreeXP += experienceToNextEposode -
                                                      LocalUserAccount.GetInstance().totalspinedcredits;
        LocalUserAccount.GetInstance().totalspinedcredits = experienceToNextEposode;

        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// 更新存在本地的account信息
    /// 修改当前点数
    /// </summary>
    public void CostCredits(int costCredits)
    {
        LocalUserAccount.GetInstance().DeltaCostCredits += costCredits;
        // The full amount is deducted, so the balance goes negative if costCredits exceeds it.
        LocalUserAccount.GetInstance().totalcurrentcredits -= costCredits;

        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    public void AddBonusCreditsToAccount(int bonusCredits, bool immediateToUpdateUI = true)
    {
        // The credits count as both bonus and won. The account is synced first, and passing false
        // leaves the UI refresh to the caller.
        LocalUserAccount.GetInstance().DeltaBonusCredits += bonusCredits;
        LocalUserAccount.GetInstance().DeltaWonCredits += bonusCredits;
        LocalUserAccount.GetInstance().totalwoncredits += bonusCredits;
        LocalUserAccount.GetInstance().totalcurrentcredits += bonusCredits;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
        if (immediateToUpdateUI)
        {
            UpdateSlotsUIData();
        }
    }

    public void AddBonusGemsToAccount(int bonusGems)
    {
        // Bonus gems change only the bonus delta and the current balance; no lifetime gem total is
        // touched.
        LocalUserAccount.GetInstance().DeltaBonusGems += bonusGems;
        LocalUserAccount.GetInstance().totalcurrentgems += bonusGems;
        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    public void AddTradedGemsToAccount(int tradedGems)
    {
        // Same shape as AddBonusGemsToAccount, but recorded under the traded delta.
        LocalUserAccount.GetInstance().DeltaTradedGems += tradedGems;
        LocalUserAccount.GetInstance().totalcurrentgems += tradedGems;
        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    public Global.InteractionRewardType GetBonusPowerType()
    {
        // Strike takes priority when both power flags are set; with neither set the result is
        // None.
        Global.InteractionRewardType powerType = Global.InteractionRewardType.None;
        if (Global.isStrikeBackPowerActive)
        {
            powerType = Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Type;
        }
        else if (Global.isPuppyTrickPowerActive)
        {
            powerType = Constants.PuppyTrickRewards[PuppyTricksHelper.Instance.GetTrickType()].Type;
        }
        return powerType;
    }

    public void ProcessBonusGameBeforeSpin(int bet, int playLines, bool isFreeSpin)
    {
        betPerLine = bet;
        paylineCount = playLines;

        // totalBet uses the unmodified bet, so the multipliers below change only the win factor,
        // not the charge.
        totalBet = betPerLine * paylineCount;

        int spinedCreditToFirstEpsode = 0;
        // Free spins charge nothing, so they also add no spun credits or power XP.
        int bonusDeductedCreditFromBalance = isFreeSpin ? 0 : totalBet;
        LocalUserAccount.GetInstance().totalcurrentcredits -= bonusDeductedCreditFromBalance;

        Global.InteractionRewardType powerType = GetBonusPowerType();
        switch (powerType)
        {
            case Global.InteractionRewardType.Strike_3LockedWildsReel1:
            case Global.InteractionRewardType.Strike_3LockedWildsReel3:
            case Global.InteractionRewardType.Trick_2WildsAddedRandomly:
                // These powers place wild icons before StartSpin initializes the reels.
                IconManager.Instance.ChangedToWildIcons(powerType);
                break;
            // Strike_FreeSpins, Trick_Collect1FreespinSymbol and Trick_100FreeChips change nothing
            // here; the chips are paid in ProcessBonusGameAfterSpin.
            case Global.InteractionRewardType.Strike_FreeSpins:
                break;
            case Global.InteractionRewardType.Strike_2xBet:
                // Bet 10 on 20 lines charges 200, adds 200 bonus XP (so XP counts double), and
                // pays wins at 20 per line.
                spinedCreditToFirstEpsode = bonusDeductedCreditFromBalance;
                betPerLine *= 2;
                break;
            case Global.InteractionRewardType.Strike_3xWin:
                // Only the win is multiplied, because totalBet was already fixed.
                betPerLine *= 3;
                break;
            case Global.InteractionRewardType.Trick_3xXP:
                // Adds twice the charge on top of the charge itself, so a 200 bet raises XP by
                // 600.
                spinedCreditToFirstEpsode = bonusDeductedCreditFromBalance*2;
                break;
            case Global.InteractionRewardType.Trick_2xWin:
                betPerLine *= 2;
                break;
            case Global.InteractionRewardType.Trick_Collect1FreespinSymbol:
                break;
            case Global.InteractionRewardType.Trick_100FreeChips:
                break;
            default:
                break;
        }

        previousXP = LocalUserAccount.GetInstance().totalspinedcredits;
        LocalUserAccount.GetInstance().DeltaFreeXP += spinedCreditToFirstEpsode;
        // The charge counts as spun credits, and any power XP goes into both DeltaFreeXP and the
        // XP total.
        LocalUserAccount.GetInstance().DeltaSpinedCredits += bonusDeductedCreditFromBalance;
        LocalUserAccount.GetInstance().totalspinedcredits +=
            bonusDeductedCreditFromBalance + spinedCreditToFirstEpsode;
        LocalUserAccount.GetInstance().SaveLocalUserAccount();

        // Counted on every spin, whether or not a power is active.
        ++StrikeBackHelper.Instance.CountSinceLastStrikeActivated;

        if (!Global.isStrikeBackPowerActive && !Global.isPuppyTrickPowerActive)
        {
            TableController.Instance.ResetWildWheels();
        }


        // Don't update UI here, because the calculation haven't well done yet.
    }

    private void ProcessBonusGameAfterSpin()
    {
        Global.InteractionRewardType powerType = GetBonusPowerType();
        switch (powerType)
        {
            case Global.InteractionRewardType.Trick_100FreeChips:
                // This runs after totalWin is multiplied by betPerLine, so the 100 chips are a
                // flat amount, not scaled by the bet.
                totalWin += 100;
                break;
            default:
                break;
        }
    }

    public void AddFeedPuppyCredits(int feedPuppyCredits)
    {
        LocalUserAccount.GetInstance().DeltaFeedPuppyCredits += feedPuppyCredits;
        LocalUserAccount.GetInstance().totalfeedpuppycredits += feedPuppyCredits;
        // Deducts from the balance and refreshes the UI without syncing the account.
        LocalUserAccount.GetInstance().totalcurrentcredits -= feedPuppyCredits;
        UpdateSlotsUIData();
    }

    public void CostGems(int costGems)
    {
        LocalUserAccount.GetInstance().totalcurrentgems -= costGems;
        LocalUserAccount.GetInstance().DeltaCostGems += costGems;
        // Also adds to the lifetime spent total, and syncs before refreshing the UI.
        LocalUserAccount.GetInstance().totalcostgems += costGems;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();

        UpdateSlotsUIData();
    }

    public void CostWeaponNum(int weaponTypeIndex, int costNum)
    {
        // Clamps at zero: spending more than is owned records only the owned amount as spent. For
        // example, 2 owned and a cost of 5 records 2 and leaves 0.
        if (LocalUserAccount.GetInstance().AllWeaponsCount[weaponTypeIndex] - costNum < 0)
        {
            LocalUserAccount.GetInstance().DeltaCostWeaponsNum[weaponTypeIndex] +=
                    LocalUserAccount.GetInstance().AllWeaponsCount[weaponTypeIndex];
            LocalUserAccount.GetInstance().AllWeaponsCount[weaponTypeIndex] = 0;
        }
        else
        {
            LocalUserAccount.GetInstance().DeltaCostWeaponsNum[weaponTypeIndex] += costNum;
            LocalUserAccount.GetInstance().AllWeaponsCount[weaponTypeIndex] -= costNum;
        }

        LocalUserAccount.GetInstance().SyncLocalUserAccount();

        UpdateStrikeWeaponData();
    }

    public void CostTrickNum(int trickTypeIndex, int costNum)
    {
        // Same zero clamp as CostWeaponNum, for tricks.
        if (LocalUserAccount.GetInstance().AllTricksCount[trickTypeIndex] - costNum < 0)
        {
            LocalUserAccount.GetInstance().DeltaCostTricksNum[trickTypeIndex] +=
                    LocalUserAccount.GetInstance().AllTricksCount[trickTypeIndex];
            LocalUserAccount.GetInstance().AllTricksCount[trickTypeIndex] = 0;
        }
        else
        {
            LocalUserAccount.GetInstance().DeltaCostTricksNum[trickTypeIndex] += costNum;
            LocalUserAccount.GetInstance().AllTricksCount[trickTypeIndex] -= costNum;
        }

        LocalUserAccount.GetInstance().SyncLocalUserAccount();

        UpdatePuppyTrickData();
    }

    public void StartSpin(Slots slots, int bet, int playLines, bool isFreeSpin)
    {
        // The callback is registered and the bet processed (which may change betPerLine and the
        // wild icons) before InitReels runs.
        slots.SetGetSpinResultCallback(OnGetSpinResult);
        this.isFreeSpin = isFreeSpin;
        ProcessBonusGameBeforeSpin(bet, playLines, isFreeSpin);

        shouldSlowDownFreeSpins = false;
        // At exactly four lights, Range(0, 3) yields 0, 1 or 2; only 0 leaves the flag false, so
        // two spins in three slow down.
        if (GetFreeSpinResult().GetTotalLightsCollected() == 4)
        {
            shouldSlowDownFreeSpins = !UnityEngine.Random.Range(0, 3).Equals(0);
        }

        // The Low win-rate setting is requested on every spin, for the current level.
        slots.SetWinRateTable(SlotsConstants.WinRateEnum.Low, shouldSlowDownFreeSpins, LevelManager.Instance.CurrentLevel.Index);
        slots.InitReels();
    }

    private void OnGetSpinResult(Slots slots)
    {
        resultPaylines = slots.GetPayLinesResult();

        // winCoins are per-credit amounts. For example, lines paying 5 and 10 at betPerLine 20
        // give a totalWin of 300.
        totalWin = 0;
        for (int i = 0; i < resultPaylines.Length; i++)
        {
            totalWin += resultPaylines[i].winCoins;
        }

        // Multiply the totalWin with the bet number of coins for each line
        totalWin = totalWin * betPerLine;

        ProcessBonusGameAfterSpin();

        // Only the balance and the won delta change here. There is no sync or UI refresh, and
        // totalwoncredits is not updated.
        LocalUserAccount.GetInstance().totalcurrentcredits += totalWin;
        LocalUserAccount.GetInstance().DeltaWonCredits += totalWin;

        // Replaces the cached results, so GetBonusResult and GetFreeSpinResult return this spin's
        // data from here on.
        bonusResult = slots.GetBonusSymbol();
        freeSpinResult = slots.GetFreeSpinResult();
    }

    public void SetBonusWin(int bonusWinCredits)
    {
        // Like AddBonusCreditsToAccount, but totalwoncredits is unchanged and the UI is refreshed
        // every time.
        LocalUserAccount.GetInstance().DeltaBonusCredits += bonusWinCredits;
        LocalUserAccount.GetInstance().DeltaWonCredits += bonusWinCredits;
        LocalUserAccount.GetInstance().totalcurrentcredits += bonusWinCredits;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();

        UpdateSlotsUIData();
    }

    public BonusResult GetBonusResult()
    {
        // Returns an empty result instead of null before the first spin completes.
        if (bonusResult == null)
        {
            bonusResult = new BonusResult();
        }
        return bonusResult;
    }

    /// <summary>
    /// 得到当前freespin信息
    /// </summary>
    public FreeSpinResult GetFreeSpinResult()
    {
        // A lazily created result snapshots the account's current light total as its before-spin
        // count.
        if (freeSpinResult == null)
        {
            freeSpinResult = new FreeSpinResult();
        }
        return freeSpinResult;
    }

    public PayLine[] GetSpinResult()
    {
        // Null until the first OnGetSpinResult.
        return resultPaylines;
    }

    public int GetPreviousXP()
    {
        return previousXP;
    }

    /// <summary>
    /// 获取本次总赌注
    /// </summary>
    public int GetTotalBet()
    {
        return totalBet;
    }

    /// <summary>
    /// 得到这次所赢积分
    /// </summary>
    public int GetTotalWin()
    {
        return totalWin;
    }

    /// <summary>
    /// 获取每行赌注
    /// </summary>
    public int GetBetPerLine()
    {
        return betPerLine;
    }


    public int GetTotalCurrentGems()
    {
        return LocalUserAccount.GetInstance().totalcurrentgems;
    }


    public List<int> GetAllWeaponsCount()
    {
        return LocalUserAccount.GetInstance().AllWeaponsCount;
    }

    public List<int> GetAllTricksCount()
    {
        return LocalUserAccount.GetInstance().AllTricksCount;
    }


    public int GetTotalCurrentCredits()
    {
        return LocalUserAccount.GetInstance().totalcurrentcredits;
    }

    public int GetTotalBoughtCredits()
    {
        return LocalUserAccount.GetInstance().totalboughtcredits;
    }

    public int GetTotalWonCredits()
    {
        return LocalUserAccount.GetInstance().totalwoncredits;
    }

    public int GetTotalSpinedCredits()
    {
        return LocalUserAccount.GetInstance().totalspinedcredits;
    }

    public int GetTotalFreeSpinCredits()
    {
        return LocalUserAccount.GetInstance().totalfreespincredits;
    }

    public int GetTotalBonusCredits()
    {
        return LocalUserAccount.GetInstance().totalbonuscredits;
    }

    public bool HasFedPuppy = true;

    public bool IsSyncUserRemoteDataFinished;
    public bool SyncRemoteSuccess;

    public int InteractionRewardsCredit = 0;



    #region Instance

    public static GamePlayer Instance
    {
        get { return mInstance ?? (mInstance = new GamePlayer()); }
    }

    public static void InitInstance()
    {
        // Discards the current instance along with its per-spin values and cached results.
        mInstance = new GamePlayer();
    }

    #endregion
}
