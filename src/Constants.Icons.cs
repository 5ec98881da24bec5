/*
 * Describes how each reel symbol is drawn and animated in each episode. BuildIconDefinition
 * combines three per-episode tables (coroutine prefix, king clip, and icon names indexed by
 * symbol) into one IconDefinition per symbol. For each symbol it chooses the animation kind,
 * coroutine name, atlases and run times, and the NO_* values fill the fields an icon doesn't use.
 * Alongside it sit the sprite-name map, the big-icon shapes per episode, and the win-line sound
 * for each animation kind.
 */
using System;
using System.Collections.Generic;

public static partial class Constants
{
    public enum IconTypes
    {
        IconTypeNormal,
        IconType2x2,
        IconType2x1,
        IconType1x2,
        IconType1x3
    }

    public enum ICON_ANIMATION_TYPE
    {
        None,
        RegularAnimation,
        KingInteractionAnimation,
        Zooming,
        Flashing
    }

    /// <summary>
    /// Placeholders for IconDefinition fields an icon doesn't use. BuildIconDefinition compares the
    /// coroutine name with NO_COROUTINE to decide whether atlas and run time are set, so no real
    /// coroutine name may equal this value.
    /// </summary>
    public const string NO_COROUTINE = "";
    public const string NO_ICON_ANIMATION_ATLAS = "";
    public const float NO_ICON_ANIMATION_RUNTIME = 0f;
    public const AnimClip NO_KING_ANIMATION = AnimClip.None;
    public const string NO_KING_ANIMATION_ATALS = "";
    public const float NO_KING_ANIMATION_RUNTIME = 0f;

    public class IconDefinition
    {
        public IconDefinition(string iconName, SlotsConstants.Symbols symbol, ICON_ANIMATION_TYPE animationType,
                              string coroutineName, string iconAnimationAtlas, float iconAnimationRunTime,
                              AnimClip kingAnimationName, string kingAnimationAtlas, float kingAnimationRunTime)
        {
            IconName = iconName;
            Symbol = symbol;
            AnimationType = animationType;
            CoroutineName = coroutineName;
            IconAnimationAtlas = iconAnimationAtlas;
            IconAnimationRunTime = iconAnimationRunTime;
            KingAnimationName = kingAnimationName;
            KingAnimationAtlas = kingAnimationAtlas;
            KingAnimationRunTime = kingAnimationRunTime;
        }

        public string IconName { get; private set; }
        public SlotsConstants.Symbols Symbol { get; private set; }
        public ICON_ANIMATION_TYPE AnimationType { get; private set; }
        public string CoroutineName { get; private set; }
        public string IconAnimationAtlas { get; private set; }
        public float IconAnimationRunTime { get; private set; }
        public AnimClip KingAnimationName { get; private set; }
        public string KingAnimationAtlas { get; private set; }
        public float KingAnimationRunTime { get; private set; }
    }

    public class LargeIconDefinition
    {
        public LargeIconDefinition(int episodeNumber, SlotsConstants.Symbols symbol, IconTypes type)
        {
            EpisodeNumber = episodeNumber;
            Symbol = symbol;
            Type = type;
            // Image names come from the enum member's name: OBJECT8 gives OBJECT8_Big and
            // OBJECT8_Big_Null.
            ImageName_Large = symbol + "_Big";
            ImageName_Large_Null = symbol + "_Big_Null";
        }

        public int EpisodeNumber { get; private set; }
        public SlotsConstants.Symbols Symbol { get; private set; }
        public IconTypes Type { get; private set; }
        public string ImageName_Large { get; private set; }
        public string ImageName_Large_Null { get; private set; }
    }

    public static Dictionary<SlotsConstants.Symbols, string> IconSpriteName = BuildIconSpriteName();

    private static Dictionary<SlotsConstants.Symbols, string> BuildIconSpriteName()
    {
        Dictionary<SlotsConstants.Symbols, string> names = new Dictionary<SlotsConstants.Symbols, string>();
        // Every enum value maps to its own name, e.g. OBJECT3 to "OBJECT3".
        foreach (SlotsConstants.Symbols symbol in Enum.GetValues(typeof(SlotsConstants.Symbols)))
        {
            names[symbol] = symbol.ToString();
        }
        return names;
    }

    /// <summary>
    /// Big icons, the larger shape first: wide ones on wheels 3-4 (episodes 5, 7), tall ones (4, 9, 10).
    /// </summary>
    public static LargeIconDefinition[] LARGE_ICON_DEFINITION =
    {
        new LargeIconDefinition(4, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x3),
        new LargeIconDefinition(4, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x2),
        new LargeIconDefinition(5, SlotsConstants.Symbols.OBJECT6, IconTypes.IconType2x2),
        new LargeIconDefinition(5, SlotsConstants.Symbols.OBJECT6, IconTypes.IconType2x1),
        new LargeIconDefinition(5, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType2x2),
        new LargeIconDefinition(5, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType2x1),
        new LargeIconDefinition(7, SlotsConstants.Symbols.OBJECT4, IconTypes.IconType2x2),
        new LargeIconDefinition(7, SlotsConstants.Symbols.OBJECT4, IconTypes.IconType2x1),
        new LargeIconDefinition(9, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x3),
        new LargeIconDefinition(9, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x2),
        new LargeIconDefinition(10, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x3),
        new LargeIconDefinition(10, SlotsConstants.Symbols.OBJECT8, IconTypes.IconType1x2)
    };

    /// <summary>
    /// None and Flashing share the flashing sound, so an icon with no animation still has a
    /// win-line sound. Every animation kind has an entry, so a lookup by any ICON_ANIMATION_TYPE
    /// value succeeds.
    /// </summary>
    public static Dictionary<ICON_ANIMATION_TYPE, Sound> WINLINE_SOUND_DEFINITION = new Dictionary<ICON_ANIMATION_TYPE, Sound>
    {
        { ICON_ANIMATION_TYPE.None, Sound.WinlineIconFlashing },
        { ICON_ANIMATION_TYPE.RegularAnimation, Sound.WinlineRegularIconAnimation },
        { ICON_ANIMATION_TYPE.KingInteractionAnimation, Sound.WinlineKingInteractionAnimation },
        { ICON_ANIMATION_TYPE.Zooming, Sound.WinlineIconZooming },
        { ICON_ANIMATION_TYPE.Flashing, Sound.WinlineIconFlashing }
    };

    /// <summary>
    /// Per episode: the IconAnimation coroutine prefix, the king's clip, and the icon names of the
    /// 11 symbols (WILD, OBJECT1..8, BONUS, SCATTER) whose "{prefix}_{name}_Animation" coroutines
    /// exist; null where the episode has none.
    /// </summary>
    private static readonly string[] EPISODE_ICON_PREFIX = { null, "KC", "HS", "BF", "JF", "DO", "PI", "DF", "MI", "BV", "RE" };

    /// <summary>
    /// Indexed by episode like the prefix table; slot 0 is unused so that episode N reads index N.
    /// </summary>
    private static readonly AnimClip[] EPISODE_KING_ANIMATION =
    {
        AnimClip.None, AnimClip.KingsCasino_FeatherDust, AnimClip.Hardship_Coin, AnimClip.BestFriends_Puppy, AnimClip.JungleForager_Banana,
        AnimClip.DeepOcean_Lobster, AnimClip.Pirates_Pirate, AnimClip.DreamFeast_TurkeyLeg, AnimClip.Millionaires_Trophy,
        AnimClip.BeachVacation_Ball, AnimClip.Revolution_Poster
    };

    /// <summary>
    /// Row N is episode N, and column i is the symbol whose enum value is i. A null name means the
    /// episode has no coroutine for that symbol, and episode 10's row is all null. These tables
    /// must stay above ICON_DEFINITION, because static initialisers in one file run in text order
    /// and the builder reads them.
    /// </summary>
    private static readonly string[][] EPISODE_ICON_NAMES =
    {
        null,
        new string[] { "Wild", "Grail", "Mom", "Dad", "Daughter", "Bar", "Island", "Shield", "Torch", "Bonus", "FreeSpin" },
        new string[] { "Wild", "Pot", "Bowl", "Shovel", "WheelBarrow", "Shoe", "Clothes", "Coin", "Worker", "Bonus", "FreeSpin" },
        new string[] { "Wild", "GoldenRetriever", "Terrier", "WoolYard", "BritishBlue", "MarmeladeCat", "Baseball", null, "DogBoneToy", "Bonus", "FreeSpin" },
        new string[] { "Wild", "Cork", "Machete", "Spider", "Coconut", "Snake", "Crocodile", "Banana", "Tiger", "Bonus", "FreeSpin" },
        new string[] { "Wild", "StarFish", "Anchor", "SeaTurtle", "DivingMask", "Shark", "SeaHorse", "Lobster", "Octopus", "Bonus", "FreeSpin" },
        new string[] { "Wild", "Map", "Telescope", "Flag", "Gun", "Pirate", "Girl", "Captain", "Cannon", "Bonus", "FreeSpin" },
        new string[] { "Wild", null, null, "Breakfast", "IceCream", "Hamburger", null, null, null, "Bonus", "FreeSpin" },
        new string[] { "Wild", "MonaLisa", "Watch", "Champagne", "Car", "Ring", "Statue", "Trophy", "Fountain", "Bonus", "FreeSpin" },
        new string[] { null, null, "Bucket", "Coctail", "Camera", null, null, null, "Ball", null, null },
        new string[11]
    };

    /// <summary>
    /// One run time for every animated icon, and one for the king clip of the icon that carries it.
    /// </summary>
    private const float ICON_ANIMATION_RUNTIME = 1f;
    private const float KING_ANIMATION_RUNTIME = 3f;

    /// <summary>
    /// Episode 1..10 to one IconDefinition a symbol. The symbol SpinResult animates for the king
    /// (OBJECT7; OBJECT2..4 in episode 1) interacts with him, and exactly one icon an episode carries
    /// the king's clip. Symbols without a coroutine zoom (BONUS and SCATTER flash); a WILD without
    /// one plays the shared WILD_Animation.
    /// </summary>
    public static Dictionary<int, IconDefinition[]> ICON_DEFINITION = BuildIconDefinition();

    private static Dictionary<int, IconDefinition[]> BuildIconDefinition()
    {
        Dictionary<int, IconDefinition[]> all = new Dictionary<int, IconDefinition[]>();
        for (int episode = 1; episode <= 10; episode++)
        {
            // Every row has 11 entries, so each episode gets one definition per symbol; the array
            // index doubles as the symbol through the cast below.
            IconDefinition[] icons = new IconDefinition[EPISODE_ICON_NAMES[episode].Length];
            // Episode 1's king icon is OBJECT2; in every other episode it is OBJECT7.
            SlotsConstants.Symbols kingSymbol = episode == 1 ? SlotsConstants.Symbols.OBJECT2 : SlotsConstants.Symbols.OBJECT7;
            for (int i = 0; i < icons.Length; i++)
            {
                SlotsConstants.Symbols symbol = (SlotsConstants.Symbols)i;
                string name = EPISODE_ICON_NAMES[episode][i];
                // interacts only affects the animation kind when a coroutine name exists. Episode
                // 10's OBJECT7 has no name, so it zooms even though it carries the king clip.
                bool interacts = symbol == kingSymbol
                    || (episode == 1 && (symbol == SlotsConstants.Symbols.OBJECT3 || symbol == SlotsConstants.Symbols.OBJECT4));

                string coroutine = NO_COROUTINE;
                ICON_ANIMATION_TYPE type;
                if (name != null)
                {
                    // E.g. episode 1, OBJECT2 named Grail, gives KC_Grail_Animation with
                    // KingInteractionAnimation.
                    coroutine = EPISODE_ICON_PREFIX[episode] + "_" + name + "_Animation";
                    type = interacts ? ICON_ANIMATION_TYPE.KingInteractionAnimation : ICON_ANIMATION_TYPE.RegularAnimation;
                }
                else if (symbol == SlotsConstants.Symbols.WILD)
                {
                    // Only WILD falls back to a shared coroutine; a WILD with a name uses its
                    // episode's own coroutine.
                    coroutine = "WILD_Animation";
                    type = ICON_ANIMATION_TYPE.RegularAnimation;
                }
                else if (symbol == SlotsConstants.Symbols.BONUS || symbol == SlotsConstants.Symbols.SCATTER)
                {
                    type = ICON_ANIMATION_TYPE.Flashing;
                }
                else
                {
                    type = ICON_ANIMATION_TYPE.Zooming;
                }

                // Icon atlas and icon run time are set only when there is a coroutine, so zooming
                // and flashing icons get the NO_* values.
                bool animated = coroutine != NO_COROUTINE;
                bool carriesKing = symbol == kingSymbol;
                // A null name falls back to the enum name, e.g. OBJECT7. King fields are filled
                // only for kingSymbol, so episode 1's OBJECT3 and OBJECT4 interact without a clip.
                // Trace for episode 3, OBJECT7: the name is null, so it zooms with no coroutine,
                // yet it gets clip BestFriends_Puppy, atlas Level3Animation and the king run time.
                icons[i] = new IconDefinition(name ?? symbol.ToString(), symbol, type, coroutine,
                    animated ? "Level" + episode + "IconsAnimation" : NO_ICON_ANIMATION_ATLAS,
                    animated ? ICON_ANIMATION_RUNTIME : NO_ICON_ANIMATION_RUNTIME,
                    carriesKing ? EPISODE_KING_ANIMATION[episode] : NO_KING_ANIMATION,
                    carriesKing ? "Level" + episode + "Animation" : NO_KING_ANIMATION_ATALS,
                    carriesKing ? KING_ANIMATION_RUNTIME : NO_KING_ANIMATION_RUNTIME);
            }
            // Keys are the episode numbers 1 to 10; looking up any other key throws
            // KeyNotFoundException from the Dictionary indexer.
            all[episode] = icons;
        }
        return all;
    }
}
