/*
 * Describes the powers that the king's strike-back weapons and the puppy's tricks grant. It also
 * defines the panel entries that tie each weapon or trick to its button, count label, account
 * index and clip. The names are private constants shared with the shop's exchange table in this
 * class, so a reward's Name and its exchange ProductName are always the same text.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Constants
{
    /// <summary>
    /// Used both as reward names here and as exchange product names in the shop table, so changing
    /// one renames both.
    /// </summary>
    private const string DUCT_TAPE = "Duct Tape";
    private const string WHACK = "Whack";
    private const string BIG_DOG = "Big Dog";
    private const string KETCHUP = "Ketchup";
    private const string WATER_BUCKET = "Water Bucket";
    private const string JUMP = "Jump";
    private const string CATCH_TREAT = "Catch Treat";
    private const string CATCH_BALL = "Catch Ball";
    private const string CHASE_TAIL = "Chase Tail";
    private const string SHAKE_HAND = "Shake Hand";

    public class BonusGameReward
    {
        /// <summary>
        /// SpinCount matches the number in Info where Info counts spins, e.g. Big Dog's 5; the
        /// other weapons carry 3 and every trick 5.
        /// </summary>
        public Global.InteractionRewardType Type;
        public string Name;
        public string Info;
        public int SpinCount;

        public BonusGameReward(Global.InteractionRewardType type, string name, string info, int spinCount)
        {
            Type = type;
            Name = name;
            Info = info;
            SpinCount = spinCount;
        }
    }

    /// <summary>
    /// Each weapon's power; Name is the weapon's ExchangeProperty.ProductName.
    /// </summary>
    public static Dictionary<Global.StrikeType, BonusGameReward> StikeBackRewards = new Dictionary<Global.StrikeType, BonusGameReward>
    {
        { Global.StrikeType.DuctTape, new BonusGameReward(Global.InteractionRewardType.Strike_3LockedWildsReel1, DUCT_TAPE, "3 locked wilds on reel 1", 3) },
        { Global.StrikeType.Whack, new BonusGameReward(Global.InteractionRewardType.Strike_3LockedWildsReel3, WHACK, "3 locked wilds on reel 3", 3) },
        { Global.StrikeType.BigDog, new BonusGameReward(Global.InteractionRewardType.Strike_FreeSpins, BIG_DOG, "5 free spins", 5) },
        { Global.StrikeType.KetchUp, new BonusGameReward(Global.InteractionRewardType.Strike_3xWin, KETCHUP, "3x win", 3) },
        { Global.StrikeType.WaterBucket, new BonusGameReward(Global.InteractionRewardType.Strike_2xBet, WATER_BUCKET, "2x bet", 3) }
    };

    /// <summary>
    /// Each trick's power; Name is the trick's ExchangeProperty.ProductName.
    /// </summary>
    public static Dictionary<Global.TrickType, BonusGameReward> PuppyTrickRewards = new Dictionary<Global.TrickType, BonusGameReward>
    {
        { Global.TrickType.Jump, new BonusGameReward(Global.InteractionRewardType.Trick_100FreeChips, JUMP, "100 free chips a spin", 5) },
        { Global.TrickType.CatchTreat, new BonusGameReward(Global.InteractionRewardType.Trick_2WildsAddedRandomly, CATCH_TREAT, "2 wilds added at random", 5) },
        { Global.TrickType.CatchBall, new BonusGameReward(Global.InteractionRewardType.Trick_Collect1FreespinSymbol, CATCH_BALL, "1 free spin symbol a spin", 5) },
        { Global.TrickType.ChaseTail, new BonusGameReward(Global.InteractionRewardType.Trick_3xXP, CHASE_TAIL, "3x XP", 5) },
        { Global.TrickType.ShakeHand, new BonusGameReward(Global.InteractionRewardType.Trick_2xWin, SHAKE_HAND, "2x win", 5) }
    };

    /// <summary>
    /// A weapon of the strike-back panel; the buttons and labels are set by StrikeBackHelper. The
    /// UI position is the index of the weapon's count in the account.
    /// </summary>
    public class StrikeBackDefinition
    {
        public Global.StrikeType strikeType;
        /// <summary>
        /// The constructor leaves the button and label null; the panel helper assigns them later.
        /// </summary>
        public GameObject strikeButton;
        public UILabel weaponCount;
        public int uiPosition;
        public string strikeWeaponType;
        /// <summary>
        /// None of these strike-back clips is named in AnimationClipPriority's switch, so each gets
        /// its default priority, 4.
        /// </summary>
        public AnimClip strikeAnimClip;

        public StrikeBackDefinition(Global.StrikeType strikeType, string strikeWeaponType, AnimClip strikeAnimClip)
        {
            this.strikeType = strikeType;
            // The position is the weapon's enum value, the same index ExchangeProperties stores as
            // PositionInDBArray, so reordering Global.StrikeType moves both together.
            this.uiPosition = (int)strikeType;
            this.strikeWeaponType = strikeWeaponType;
            this.strikeAnimClip = strikeAnimClip;
        }
    }

    /// <summary>
    /// Each weapon has one mutable entry shared by every reader, so a button or label assigned to
    /// it is seen by all code that looks the weapon up.
    /// </summary>
    public static Dictionary<Global.StrikeType, StrikeBackDefinition> strikeBackDictionary = new Dictionary<Global.StrikeType, StrikeBackDefinition>
    {
        { Global.StrikeType.DuctTape, new StrikeBackDefinition(Global.StrikeType.DuctTape, Global.StrikeWeaponName.DuctTape, AnimClip.StrikeBackDuctTape) },
        { Global.StrikeType.Whack, new StrikeBackDefinition(Global.StrikeType.Whack, Global.StrikeWeaponName.Whack, AnimClip.StrikeBackWhack) },
        { Global.StrikeType.BigDog, new StrikeBackDefinition(Global.StrikeType.BigDog, Global.StrikeWeaponName.BigDog, AnimClip.StrikeBackBigDog) },
        { Global.StrikeType.KetchUp, new StrikeBackDefinition(Global.StrikeType.KetchUp, Global.StrikeWeaponName.Ketchup, AnimClip.StrikeBackKetchup) },
        { Global.StrikeType.WaterBucket, new StrikeBackDefinition(Global.StrikeType.WaterBucket, Global.StrikeWeaponName.WaterBucket, AnimClip.StrikeBackWaterBucket) }
    };

    /// <summary>
    /// A trick of the puppy panel; the buttons and labels are set by PuppyTricksHelper. The UI
    /// position is the index of the trick's count in the account.
    /// </summary>
    public class PuppyTrickDefinition
    {
        public Global.TrickType trickType;
        public GameObject trickButton;
        public UILabel trickCount;
        public int uiPosition;

        public PuppyTrickDefinition(Global.TrickType trickType)
        {
            this.trickType = trickType;
            // As with weapons, the position follows the Global.TrickType value and equals the
            // PositionInDBArray of that trick's two exchange entries.
            this.uiPosition = (int)trickType;
        }
    }

    /// <summary>
    /// Like strikeBackDictionary, each trick has a single shared entry whose button and label are
    /// filled in at runtime.
    /// </summary>
    public static Dictionary<Global.TrickType, PuppyTrickDefinition> puppyTrickDictionary = new Dictionary<Global.TrickType, PuppyTrickDefinition>
    {
        { Global.TrickType.Jump, new PuppyTrickDefinition(Global.TrickType.Jump) },
        { Global.TrickType.CatchTreat, new PuppyTrickDefinition(Global.TrickType.CatchTreat) },
        { Global.TrickType.CatchBall, new PuppyTrickDefinition(Global.TrickType.CatchBall) },
        { Global.TrickType.ChaseTail, new PuppyTrickDefinition(Global.TrickType.ChaseTail) },
        { Global.TrickType.ShakeHand, new PuppyTrickDefinition(Global.TrickType.ShakeHand) }
    };
}
