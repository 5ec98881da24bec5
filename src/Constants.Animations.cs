/*
 * Defines frame-by-frame sprite animations as an atlas name plus an ordered list of frames, and
 * the tables that map strike-back weapons, puppy health states, feeding and tricks to them.
 * AnimationDefinition builds numbered frame names from a prefix and a count. An optional action
 * rides on the first frame, which the trick table uses to make the puppy bark. The tables are
 * static and are built once, when Constants is first used.
 */
using System;
using System.Collections.Generic;

public static partial class Constants
{
    public class AnimationFrameDefinition
    {
        public string FrameName;
        /// <summary>
        /// Ticks the frame stays on screen; a loop lasts the sum over its frames, e.g. the duct
        /// tape clip runs 20 frames × 2 = 40 ticks.
        /// </summary>
        public int FrameTime;
        public Action FrameFunction;

        public AnimationFrameDefinition(string frameName, int frameTime, Action frameFunction = null)
        {
            FrameName = frameName;
            FrameTime = frameTime;
            FrameFunction = frameFunction;
        }
    }

    public class AnimationDefinition
    {
        public string Atlas;
        public AnimationFrameDefinition[] FramesGroup;

        /// <summary>
        /// Frames "{prefix}_01" .. "{prefix}_{count}" of the atlas, each shown frameTime frames
        /// (AnimationManager.FPS a second); the first frame runs firstFrameFunction.
        /// </summary>
        public AnimationDefinition(string atlas, string prefix, int count, int frameTime, Action firstFrameFunction = null)
        {
            Atlas = atlas;
            FramesGroup = new AnimationFrameDefinition[count];
            for (int i = 0; i < count; i++)
            {
                // Names are padded to two digits: prefix Jump with count 12 gives Jump_01 to
                // Jump_12. A count of 0 gives an empty array, and a count above 99 would give
                // three-digit names.
                FramesGroup[i] = new AnimationFrameDefinition(string.Format("{0}_{1:00}", prefix, i + 1), frameTime, i == 0 ? firstFrameFunction : null);
            }
        }
    }

    /// <summary>
    /// The weapon previews loop the frames of the king's strike-back clips, from the same atlases
    /// AnimationManager loads for them.
    /// </summary>
    public static Dictionary<Global.StrikeType, AnimationDefinition> STRICK_BACK_ANIMATION_DEFINITION = new Dictionary<Global.StrikeType, AnimationDefinition>
    {
        { Global.StrikeType.DuctTape, new AnimationDefinition("StrikeBack_DuctTape", "Tape", 20, 2) },
        { Global.StrikeType.Whack, new AnimationDefinition("StrikeBack_Spank", "Spank", 20, 2) },
        { Global.StrikeType.BigDog, new AnimationDefinition("StrikeBack_BigDog", "Dog", 21, 2) },
        { Global.StrikeType.KetchUp, new AnimationDefinition("StrikeBack_Ketchup", "Ketchup", 21, 2) },
        { Global.StrikeType.WaterBucket, new AnimationDefinition("StrikeBack_WaterBucket", "Bucket", 28, 2) }
    };

    /// <summary>
    /// Loop lengths differ: Happy runs 8 × 3 = 24 ticks, Hungry and VeryHungry 3 × 8 = 24, Sad 6 ×
    /// 4 = 24, and Starving 5 × 8 = 40.
    /// </summary>
    public static Dictionary<AnimationManager.PuppyHealthState, AnimationDefinition> PUPPY_HEALTH_STATE_ANIMATION_DEFINITION = new Dictionary<AnimationManager.PuppyHealthState, AnimationDefinition>
    {
        { AnimationManager.PuppyHealthState.Happy, new AnimationDefinition("Happy", "Puppy_Happy", 8, 3) },
        { AnimationManager.PuppyHealthState.Hungry, new AnimationDefinition("Hungry", "Puppy_Hungry", 3, 8) },
        { AnimationManager.PuppyHealthState.VeryHungry, new AnimationDefinition("VeryHungry", "Puppy_VeryHungry", 3, 8) },
        { AnimationManager.PuppyHealthState.Sad, new AnimationDefinition("Sad", "Puppy_Sad", 6, 4) },
        { AnimationManager.PuppyHealthState.Starving, new AnimationDefinition("Starving", "Puppy_Starving", 5, 8) }
    };

    public static Dictionary<PuppyAnimationManager.PuppyFeedType, AnimationDefinition> PUPPY_FEEDTYPE_ANIMATION_DEFINITION = new Dictionary<PuppyAnimationManager.PuppyFeedType, AnimationDefinition>
    {
        { PuppyAnimationManager.PuppyFeedType.FillBowl, new AnimationDefinition("FillBowl", "FillBowl", 10, 3) }
    };

    /// <summary>
    /// One atlas a trick; the puppy barks at the start of each loop.
    /// </summary>
    public static Dictionary<Global.TrickType, AnimationDefinition> PUPPY_TRICK_ANIMATION_DEFINITION = new Dictionary<Global.TrickType, AnimationDefinition>
    {
        { Global.TrickType.Jump, new AnimationDefinition("Jump", "Jump", 12, 3, PuppyBark) },
        { Global.TrickType.CatchTreat, new AnimationDefinition("CatchTreat", "CatchTreat", 12, 3, PuppyBark) },
        { Global.TrickType.CatchBall, new AnimationDefinition("CatchBall", "CatchBall", 12, 3, PuppyBark) },
        { Global.TrickType.ChaseTail, new AnimationDefinition("ChaseTail", "ChaseTail", 12, 3, PuppyBark) },
        { Global.TrickType.ShakeHand, new AnimationDefinition("ShakeHand", "ShakeHand", 12, 3, PuppyBark) }
    };

    private static void PuppyBark()
    {
        // SoundManager.Instance is read each time the frame runs, not when the tables are built,
        // so it only has to exist by the time a trick plays.
        SoundManager.Instance.PlaySound(Sound.PuppyBark);
    }
}
