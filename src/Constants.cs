using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data tables. Split over Constants*.cs: icons, rewards, shop and animations.
/// </summary>
public static partial class Constants
{
    /// <summary>
    /// Compared with AnimClip values (AnimationManager.mAnimationClip, IconDefinition.KingAnimationName).
    /// </summary>
    public static class AnimationName
    {
        public const AnimClip None = AnimClip.None;
    }

    /// <summary>
    /// Asset bundle name formats ({0} = episode index), the same names LevelManager builds.
    /// </summary>
    public static class Resource
    {
        public static string LevelBg { get { return GetPlatformPrefix() + "Level{0}Bg"; } }
        public static string LevelWheelIcons { get { return GetPlatformPrefix() + "Level{0}WheelIcons"; } }
        public static string LevelGreetings { get { return GetPlatformPrefix() + "Level{0}Greetings"; } }
        public static string LevelAnimation { get { return GetPlatformPrefix() + "Level{0}Animation"; } }
        public static string LevelIconAnimation { get { return GetPlatformPrefix() + "Level{0}IconsAnimation"; } }
        public static string LevelIconExtendsAnimation { get { return GetPlatformPrefix() + "Level{0}IconsExtendsAnimation"; } }
    }

    public static class AssetBundleParse
    {
        public const string LevelAssetBundleName = "Level{0}.assetbundle";
    }

    /// <summary>
    /// The platform folder the asset bundles are built for (as in Resource.GetLocalDownloadUrl);
    /// the editors report their own name.
    /// </summary>
    public static string GetPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "IOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                return Application.platform.ToString();
            default:
                return "Web";
        }
    }

    public static string GetPlatformPrefix()
    {
        string platform = GetPlatform();
        return (platform.Contains("Editor") ? "Web" : platform) + "_";
    }

    public class EpisodeDefinition
    {
        public WinningLine.Color winningLineColor;
        public bool winlineCover;
        public string iconAtlasName;
        public string iconAnimationAtlasName;
        public string iconExtendsAnimationAtlasName;
        public int wildTypeIndex;
        public Sound backgroundMusic;
        public Sound spinMusic;
        public BonusGameType bonusType;
    }

    private static readonly BonusGameType[] EPISODE_BONUS_TYPES =
    {
        BonusGameType.BONUS_BOX_GAME, BonusGameType.BONUS_SPINNER_GAME, BonusGameType.BONUS_WILD, BonusGameType.BONUS_FREESPINS
    };

    /// <summary>
    /// Episode 1..10. Episode 1 has no extends atlas (ResourcesManager leaves it out); the wide-icon
    /// episodes 5 and 7 draw no win-line cover.
    /// </summary>
    public static Dictionary<int, EpisodeDefinition> episodeDefinition = BuildEpisodeDefinition();

    private static Dictionary<int, EpisodeDefinition> BuildEpisodeDefinition()
    {
        Dictionary<int, EpisodeDefinition> episodes = new Dictionary<int, EpisodeDefinition>();
        for (int episode = 1; episode <= 10; episode++)
        {
            EpisodeDefinition definition = new EpisodeDefinition();
            definition.winningLineColor = (WinningLine.Color)((episode - 1) % 4);
            definition.winlineCover = episode != 5 && episode != 7;
            definition.iconAtlasName = "Level" + episode + "WheelIcons";
            definition.iconAnimationAtlasName = "Level" + episode + "IconsAnimation";
            definition.iconExtendsAnimationAtlasName = episode == 1 ? string.Empty : "Level" + episode + "IconsExtendsAnimation";
            definition.wildTypeIndex = episode;
            definition.backgroundMusic = (Sound)((int)Sound.Level1Background + episode - 1);
            definition.spinMusic = (Sound)((int)Sound.Level1SpinClick + episode - 1);
            definition.bonusType = EPISODE_BONUS_TYPES[(episode - 1) % EPISODE_BONUS_TYPES.Length];
            episodes[episode] = definition;
        }
        return episodes;
    }

    public class AllEpisodeBonusWheelGroup
    {
        public int Episode;
        public int[] WheelGroup;

        public AllEpisodeBonusWheelGroup(int episode, int[] wheelGroup)
        {
            Episode = episode;
            WheelGroup = wheelGroup;
        }
    }

    /// <summary>
    /// Wheel i plays the bonus anticipation when it stops on BONUS after WheelGroup[i] such wheels,
    /// so only a run of BONUS wheels from the left is highlighted.
    /// </summary>
    public static AllEpisodeBonusWheelGroup[] All_EPISODE_BONUS_WHEEL_GROUP = BuildBonusWheelGroups();

    private static AllEpisodeBonusWheelGroup[] BuildBonusWheelGroups()
    {
        AllEpisodeBonusWheelGroup[] groups = new AllEpisodeBonusWheelGroup[10];
        for (int episode = 1; episode <= 10; episode++)
        {
            groups[episode - 1] = new AllEpisodeBonusWheelGroup(episode, new int[] { 0, 1, 2, 3, 4 });
        }
        return groups;
    }

    /// <summary>
    /// Indexed by episode: the player level that unlocks it (LevelUpManager: episode = level / 5 + 1).
    /// </summary>
    public static int[] ReachedLevelToUnlcokEpisode = { 0, 0, 5, 10, 15, 20, 25, 30, 35, 40, 45 };

    /// <summary>
    /// Achieved episode 1..9 to the gems that unlock the next one.
    /// </summary>
    public static Dictionary<int, int> SkipEpisodeGems = new Dictionary<int, int>
    {
        { 1, 25 }, { 2, 50 }, { 3, 75 }, { 4, 100 }, { 5, 125 }, { 6, 150 }, { 7, 175 }, { 8, 200 }, { 9, 225 }
    };
}
