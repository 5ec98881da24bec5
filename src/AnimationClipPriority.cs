/// <summary>
/// Decides whether a requested king/puppy clip may replace the one playing: a clip of the same or a
/// higher priority replaces the current one, a lower one is ignored.
/// </summary>
public class AnimationClipPriority
{
    private static AnimationClipPriority instance = null;
    public static AnimationClipPriority Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AnimationClipPriority();
            }
            return instance;
        }
    }

    public AnimClip CompareAnimation(AnimClip current, AnimClip requested)
    {
        // the king's time-out ends when its flag is cleared, whatever comes next
        if (current == AnimClip.KingTimeout && !Global.isPlayingKingTimeout)
        {
            return requested;
        }
        return GetPriority(requested) >= GetPriority(current) ? requested : current;
    }

    private int GetPriority(AnimClip clip)
    {
        switch (clip)
        {
            case AnimClip.None:
                return 0;
            case AnimClip.KingPuppyIdle:
            case AnimClip.PuppyEating:
            case AnimClip.PuppyHappy:
            case AnimClip.PuppyHungry:
            case AnimClip.PuppySad:
            case AnimClip.PuppyStarving:
            case AnimClip.PuupyVeryHungry:
                return 1;
            case AnimClip.KingPuppyStop:
                return 2;
            case AnimClip.LevelGreeting:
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
                return 3;
            case AnimClip.KingTimeout:
            case AnimClip.GameWin:
                return 5;
            default:
                // strike-back clips, their "when catched" clips and the king's random run
                return 4;
        }
    }
}
