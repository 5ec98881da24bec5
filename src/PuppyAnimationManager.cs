/*
 * Plays the puppy's frame-by-frame sprite animations (tricks, trick previews, health-state moods
 * and the bowl-filling feed sequence) by swapping sprite names on UI sprites at per-frame delays
 * taken from definition tables in Constants. Each playback coroutine first loads the atlas named
 * by its definition through LoadUIAtlas, which caches one atlas at a time in mPuppyUIAtlas and
 * mPuppyUIAtlasName and unloads the previous one. It then records the running clip in
 * mCurrentPuppyAnimationClip, which SetAnimationIconSize reads to pick scale, size and position,
 * and steps through the frames, running any frame callback after each frame's delay.
 * StopPuppyAnimation cancels every running coroutine and restores the static puppy icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuppyAnimationManager : MonoBehaviour {

    /// <summary>
    /// Identifies which animation is showing; SetAnimationIconSize switches on it, and the _Preview
    /// members keep preview layouts apart from the full-size trick layouts.
    /// </summary>
    public enum PuppyAnimationClip
    {
        Jump,
        CatchTreat,
        CatchBall,
        ChaseTail,
        ShakeHand,

        Jump_Preview,
        CatchTreat_Preview,
        CatchBall_Preview,
        ChaseTail_Preview,
        ShakeHand_Preview,

        EattingAndHappy,

        Status_Happy,
        Status_Hungry,
        Status_VeryHungry,
        Status_Sad,
        Status_Starving,

        FillBowl,
        BigAndHugeWin,
        None
    }

    /// <summary>
    /// Keys into Constants.PUPPY_FEEDTYPE_ANIMATION_DEFINITION; the feed coroutine here looks up
    /// only FillBowl.
    /// </summary>
    public enum PuppyFeedType
    {
        FillBowl,
        EattingAndHappy
    }

    public GameObject PuppyAnimationIcon;
    public GameObject PuppyIcon;
    public GameObject PuppyIconInPreView;
    public GameObject PuppyBubbleBox;
    public UILabel PuppyBubbleBoxLabel;

    /// <summary>
    /// Set in Awake, so the most recently awoken component is the one other classes reach.
    /// </summary>
    public static PuppyAnimationManager Instance;

    public GameObject Mask;

    /// <summary>
    /// Cached atlas and its name form a pair; LoadUIAtlas compares the name to skip reloading and
    /// fills both when a load completes.
    /// </summary>
    private UIAtlas mPuppyUIAtlas;
    public string mPuppyUIAtlasName;
    /// <summary>
    /// Must be set before SetAnimationIconSize is called, since that method lays out the icon from
    /// this value alone.
    /// </summary>
    public PuppyAnimationClip mCurrentPuppyAnimationClip = PuppyAnimationClip.None;
    public bool isTrickAnimationFinished = true;
    public bool isShowPuppyTricksTips = false;

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Resets to the static puppy icon and cancels whatever this component is animating.
    /// </summary>
    public void StopPuppyAnimation()
    {
        // Stops every coroutine on this component, including the endless trick and preview loops,
        // which end no other way.
        StopAllCoroutines();
        PuppyIcon.GetComponent<UISprite>().enabled = true;
        PuppyAnimationIcon.GetComponent<UISprite>().enabled = false;
        ShowPuppyBubbleWithoutPanel(false);

        AnimationManager.PuppyHealthState state = AnimationManager.Instance.GetPuppyHealthState();

        // Unloads the cached atlas only when it is the atlas of the current health state's
        // animation; any other cached atlas stays loaded and named.
        if (Constants.PUPPY_HEALTH_STATE_ANIMATION_DEFINITION.ContainsKey(state))
        {
            if (mPuppyUIAtlasName == Constants.PUPPY_HEALTH_STATE_ANIMATION_DEFINITION[state].Atlas)
            {
                ResourcesManager.Instance.UnloadAtlas(mPuppyUIAtlasName);
                mPuppyUIAtlasName = string.Empty;
            }
        }

        // Marking the health-state animation finished here lets other code proceed even though the
        // coroutine was cut off before setting the flag itself.
        mCurrentPuppyAnimationClip = PuppyAnimationClip.None;
        Global.isHealthStateAnimationFinished = true;
    }

    /// <summary>
    /// Stopping by name before starting by name means a new preview replaces a running one instead
    /// of two loops fighting over the same sprite; the string form is needed because only
    /// coroutines started by name can be stopped by name.
    /// </summary>
    public void PlayPuppyTricksAnimationInPreView(Global.TrickType type)
    {
        StopCoroutine("PlayPuppyTricksAnimationInPreViewEnumerator");
        StartCoroutine("PlayPuppyTricksAnimationInPreViewEnumerator", type);
    }

    /// <summary>
    /// Restarts the trick loop with the new type; the previous trick coroutine is cancelled first.
    /// </summary>
    public void PlayPuppyTricksAnimation(Global.TrickType type)
    {
        StopCoroutine("PlayPuppyTricksAnimationEnumerator");
        StartCoroutine("PlayPuppyTricksAnimationEnumerator", type);
    }

    /// <summary>
    /// Restarts the health-state animation, cancelling one already in progress.
    /// </summary>
    public void PlayPuppyHealthStateAnimation(AnimationManager.PuppyHealthState type)
    {
        StopCoroutine("PlayPuppyHealthStateAnimationCoroutine");
        StartCoroutine("PlayPuppyHealthStateAnimationCoroutine", type);
    }

    /// <summary>
    /// Plays the FillBowl sequence once, then the Happy health-state sequence once, with the Mask
    /// active throughout, then opens the tricks panel and hides every puppy sprite. Callers wait on
    /// it as a coroutine; it is not started by name, so StopCoroutine by name does not cancel it.
    /// </summary>
    public IEnumerator PlayPuppyFeedAnimationEnumerator()
    {
        PuppyIconInPreView.GetComponent<UISprite>().enabled = false;

        Constants.AnimationDefinition puppyAnimation = Constants.PUPPY_FEEDTYPE_ANIMATION_DEFINITION[PuppyAnimationManager.PuppyFeedType.FillBowl];

        UIAtlas puppyAtlas = null;
        // Waits until the atlas is loaded so mPuppyUIAtlas holds it before it is assigned to the
        // sprite.
        yield return StartCoroutine(LoadUIAtlas(puppyAnimation.Atlas));
        Mask.SetActive(true);
        puppyAtlas = mPuppyUIAtlas;
        mCurrentPuppyAnimationClip = PuppyAnimationClip.FillBowl;
        PuppyAnimationIcon.GetComponent<UISprite>().atlas = puppyAtlas;
        PuppyAnimationIcon.GetComponent<UISprite>().enabled = true;
        PuppyIcon.GetComponent<UISprite>().enabled = false;
        // Depth is raised for the duration of the feed sequence and set back to 1 at the end.
        PuppyAnimationIcon.GetComponent<UIWidget>().depth = 3;
        SoundManager.Instance.PlayCelebrationMusic();
        SetAnimationIconSize(PuppyAnimationIcon);
        SoundManager.Instance.PlayCelebrationMusic();
        // Each frame is shown for its FrameTime converted at 30 per second, then its callback
        // runs; a frame with FrameTime 15 stays for 0.5 seconds.
        for (int i = 0; i < puppyAnimation.FramesGroup.Length; i++)
        {
            PuppyAnimationIcon.GetComponent<UISprite>().spriteName =
                puppyAnimation.FramesGroup[i].FrameName;
            float runningSeconds = ChangeFrameTimeToSeconds(puppyAnimation.FramesGroup[i].FrameTime);
            yield return new WaitForSeconds(runningSeconds);
            ExecuteFrameFunction(puppyAnimation.FramesGroup[i]);
        }

        // Releasing the feed atlas and clearing the name guarantees LoadUIAtlas below sees a
        // different name and actually loads the Happy atlas.
        ResourcesManager.Instance.UnloadAtlas(mPuppyUIAtlasName);
        mPuppyUIAtlas = null;
        mPuppyUIAtlasName = string.Empty;

        puppyAnimation = Constants.PUPPY_HEALTH_STATE_ANIMATION_DEFINITION[AnimationManager.PuppyHealthState.Happy];
        yield return StartCoroutine(LoadUIAtlas(puppyAnimation.Atlas));
        PuppyAnimationIcon.GetComponent<UISprite>().atlas = mPuppyUIAtlas;

        // mCurrentPuppyAnimationClip is still FillBowl here, so the Happy frames are laid out with
        // the FillBowl size and position.
        SetAnimationIconSize(PuppyAnimationIcon);
        for (int i = 0; i < puppyAnimation.FramesGroup.Length; i++)
        {

            PuppyAnimationIcon.GetComponent<UISprite>().spriteName =
                puppyAnimation.FramesGroup[i].FrameName;
            float runningSeconds = ChangeFrameTimeToSeconds(puppyAnimation.FramesGroup[i].FrameTime);
            yield return new WaitForSeconds(runningSeconds);
            ExecuteFrameFunction(puppyAnimation.FramesGroup[i]);
        }

        // The sequence ends by opening the tricks panel with all three puppy sprites hidden and
        // the Mask off.
        PuppyTricksHelper.Instance.PuppyTricksPanel.SetActive(true);

        PuppyAnimationIcon.GetComponent<UISprite>().enabled = false;
        PuppyIcon.GetComponent<UISprite>().enabled = false;
        PuppyIconInPreView.GetComponent<UISprite>().enabled = false;
        PuppyAnimationIcon.GetComponent<UIWidget>().depth = 1;
        Mask.SetActive(false);
    }


    /// <summary>
    /// Loads atlasName into the single cached slot unless it is already there, and finishes only
    /// once the load callback has run. finishedAction is accepted but not invoked in this body.
    /// </summary>
    private IEnumerator LoadUIAtlas(string atlasName, System.Action finishedAction = null)
    {
        // When the name matches the cached one, nothing happens and the coroutine ends at once,
        // keeping the existing mPuppyUIAtlas.
        if (mPuppyUIAtlasName != atlasName)
        {
            // The previously cached atlas is released before the new one is requested, so at most
            // one atlas is held by this component.
            ResourcesManager.Instance.UnloadAtlas(mPuppyUIAtlasName);

            bool isWaitting = true;

            // The continuation fills both cache fields and then clears the flag, so by the time
            // the wait loop exits the new atlas and its name are both in place.
            ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith(t =>
            {
                mPuppyUIAtlas = t.Result;
                mPuppyUIAtlasName = atlasName;
                isWaitting = false;
            });

            // Polls once per rendered frame until the continuation has run.
            while (isWaitting)
            {
                if (isWaitting == false)
                    break;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Plays one pass of the health-state animation for type, holding
    /// Global.isHealthStateAnimationFinished false until the last frame, then starts the king puppy
    /// idle animation if AnimationManager is idle.
    /// </summary>
    private IEnumerator PlayPuppyHealthStateAnimationCoroutine(AnimationManager.PuppyHealthState type)
    {
        Global.isHealthStateAnimationFinished = false;

        // Throws if type has no entry in the health-state definition table.
        Constants.AnimationDefinition puppyAnimation = Constants.PUPPY_HEALTH_STATE_ANIMATION_DEFINITION[type];

        UIAtlas puppyAtlas = null;

        // The clip is set before the atlas load because SetAnimationIconSize below depends on it;
        // a state with no case keeps the previous clip and its layout.
        switch (type)
        {
            case AnimationManager.PuppyHealthState.Happy:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Status_Happy;
                break;
            case AnimationManager.PuppyHealthState.Hungry:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Status_Hungry;
                break;
            case AnimationManager.PuppyHealthState.Sad:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Status_Sad;
                break;
            case AnimationManager.PuppyHealthState.Starving:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Status_Starving;
                break;
            case AnimationManager.PuppyHealthState.VeryHungry:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Status_VeryHungry;
                break;
        }

        yield return StartCoroutine(LoadUIAtlas(puppyAnimation.Atlas));
        puppyAtlas = mPuppyUIAtlas;
        PuppyAnimationIcon.GetComponent<UISprite>().atlas = puppyAtlas;
        PuppyAnimationIcon.GetComponent<UISprite>().enabled = true;
        PuppyIcon.GetComponent<UISprite>().enabled = false;

        SetAnimationIconSize(PuppyAnimationIcon);

        // index advances in step with i, so each frame is the i-th one in order.
        int index = 0;
        for (int i = 0; i < puppyAnimation.FramesGroup.Length; i++)
        {
            PuppyAnimationIcon.GetComponent<UISprite>().spriteName =
                puppyAnimation.FramesGroup[index].FrameName;
            float runningSeconds = ChangeFrameTimeToSeconds(puppyAnimation.FramesGroup[index].FrameTime);
            yield return new WaitForSeconds(runningSeconds);
            ExecuteFrameFunction(puppyAnimation.FramesGroup[index]);
            index++;
        }

        Global.isHealthStateAnimationFinished = true;
        // Hands back to the main idle animation only when AnimationManager has nothing else
        // playing.
        if (AnimationManager.Instance.mAnimationClip == AnimClip.None)
        {
            AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle);
        }
    }

    /// <summary>
    /// Loops the trick animation for type forever; it ends only through StopPuppyAnimation or a
    /// restart via PlayPuppyTricksAnimation.
    /// </summary>
    private IEnumerator PlayPuppyTricksAnimationEnumerator(Global.TrickType type)
    {
        isTrickAnimationFinished = false;

        // Throws if type has no entry in the trick definition table.
        Constants.AnimationDefinition puppyAnimation = Constants.PUPPY_TRICK_ANIMATION_DEFINITION[type];

        UIAtlas puppyAtlas = null;

        yield return StartCoroutine(LoadUIAtlas(puppyAnimation.Atlas));
        puppyAtlas = mPuppyUIAtlas;

        // Unlike the preview coroutine, this one maps BigAndHugeWin to its own clip and layout.
        switch (type)
        {
            case Global.TrickType.Jump:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Jump;
                break;
            case Global.TrickType.CatchTreat:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.CatchTreat;
                break;
            case Global.TrickType.CatchBall:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.CatchBall;
                break;
            case Global.TrickType.ChaseTail:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.ChaseTail;
                break;
            case Global.TrickType.ShakeHand:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.ShakeHand;
                break;
            case Global.TrickType.BigAndHugeWin:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.BigAndHugeWin;
                break;
        }

        PuppyAnimationIcon.GetComponent<UISprite>().atlas = puppyAtlas;
        PuppyAnimationIcon.GetComponent<UISprite>().enabled = true;
        PuppyIcon.GetComponent<UISprite>().enabled = false;

        SetAnimationIconSize(PuppyAnimationIcon);

        // The outer loop replays the full frame sequence without pause between passes.
        while (true)
        {
            for (int i = 0; i < puppyAnimation.FramesGroup.Length; i++)
            {
                PuppyAnimationIcon.GetComponent<UISprite>().spriteName =
                    puppyAnimation.FramesGroup[i].FrameName;
                float runningSeconds = ChangeFrameTimeToSeconds(puppyAnimation.FramesGroup[i].FrameTime);
                yield return new WaitForSeconds(runningSeconds);
                ExecuteFrameFunction(puppyAnimation.FramesGroup[i]);
            }
            

        }
    }

    /// <summary>
    /// Loops the trick animation for type on the preview sprite instead of the main animation
    /// sprite, hiding both other puppy sprites.
    /// </summary>
    private IEnumerator PlayPuppyTricksAnimationInPreViewEnumerator(Global.TrickType type)
    {
        isTrickAnimationFinished = false;

        Constants.AnimationDefinition puppyAnimation = Constants.PUPPY_TRICK_ANIMATION_DEFINITION[type];

        UIAtlas puppyAtlas = null;

        yield return StartCoroutine(LoadUIAtlas(puppyAnimation.Atlas));
        puppyAtlas = mPuppyUIAtlas;

        // Preview clips select the enlarged preview layout; a type without a case here, such as
        // BigAndHugeWin, leaves the previous clip in place.
        switch (type)
        {
            case Global.TrickType.Jump:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.Jump_Preview;
                break;
            case Global.TrickType.CatchTreat:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.CatchTreat_Preview;
                break;
            case Global.TrickType.CatchBall:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.CatchBall_Preview;
                break;
            case Global.TrickType.ChaseTail:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.ChaseTail_Preview;
                break;
            case Global.TrickType.ShakeHand:
                mCurrentPuppyAnimationClip = PuppyAnimationClip.ShakeHand_Preview;
                break;
        }


        PuppyIconInPreView.GetComponent<UISprite>().atlas = puppyAtlas;
        PuppyIconInPreView.GetComponent<UISprite>().enabled = true;
        PuppyIcon.GetComponent<UISprite>().enabled = false;


        PuppyAnimationIcon.GetComponent<UISprite>().enabled = false;

        // Preview cases set scale and size but no position, so the preview sprite keeps its own
        // placement.
        SetAnimationIconSize(PuppyIconInPreView);

        while (true)
        {
            for (int i = 0; i < puppyAnimation.FramesGroup.Length; i++)
            {
                PuppyIconInPreView.GetComponent<UISprite>().spriteName =
                   puppyAnimation.FramesGroup[i].FrameName;
                float runningSeconds = ChangeFrameTimeToSeconds(puppyAnimation.FramesGroup[i].FrameTime);
                yield return new WaitForSeconds(runningSeconds);
                ExecuteFrameFunction(puppyAnimation.FramesGroup[i]);
            }
        }
    }

    /// <summary>
    /// Shows or hides the speech bubble, always moving it back to a fixed local position and
    /// replacing its text; hiding with the default argument clears the text.
    /// </summary>
    public void ShowPuppyBubbleWithoutPanel(bool value,string messge="")
    {
        PuppyBubbleBox.gameObject.SetActive(value);
        PuppyBubbleBox.transform.localPosition = new Vector3(-394.2f, -162.8f);
        PuppyBubbleBoxLabel.text = messge;
    }

    /// <summary>
    /// Applies the scale, widget size and, for most clips, a local position for the current clip to
    /// obj. Clips with no case, such as None and EattingAndHappy, leave obj unchanged.
    /// </summary>
    private void SetAnimationIconSize(GameObject obj)
    {
        switch (mCurrentPuppyAnimationClip)
        {
            case PuppyAnimationClip.FillBowl:
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<UIWidget>().width = 292;
                obj.GetComponent<UIWidget>().height = 264;
                obj.transform.localPosition = new Vector3(600, 200, 0);
                break;
            case PuppyAnimationClip.Jump_Preview:
            case PuppyAnimationClip.CatchTreat_Preview:
            case PuppyAnimationClip.CatchBall_Preview:
            case PuppyAnimationClip.ChaseTail_Preview:
            case PuppyAnimationClip.ShakeHand_Preview:
                obj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                break;
            case PuppyAnimationClip.CatchBall:
            case PuppyAnimationClip.CatchTreat:
            case PuppyAnimationClip.ChaseTail:
            case PuppyAnimationClip.ShakeHand:
            case PuppyAnimationClip.Jump:
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(0, 40, 0);
                break;
            case PuppyAnimationClip.BigAndHugeWin:
                obj.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(202, 190, 0);
                break;
            case PuppyAnimationClip.Status_Happy:
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(0, -17, 0);
                break;
            case PuppyAnimationClip.Status_Starving:
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(0, 18, 0);
                break;
            case PuppyAnimationClip.Status_Hungry:
                obj.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(-50, 55, 0);
                break;
            case PuppyAnimationClip.Status_Sad:
                obj.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(-50, 50, 0);
                break;
            case PuppyAnimationClip.Status_VeryHungry:
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<UIWidget>().width = 264;
                obj.GetComponent<UIWidget>().height = 252;
                obj.transform.localPosition = new Vector3(-50, 45, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the frame's optional callback; the callers invoke it after the frame's delay, so it
    /// fires as the frame ends rather than when it appears.
    /// </summary>
    private void ExecuteFrameFunction(Constants.AnimationFrameDefinition frame)
    {
        if (frame.FrameFunction != null)
        {
            frame.FrameFunction();
        }
    }

    /// <summary>
    /// Converts a frame count to seconds at 30 frames per second; 45 gives 1.5 seconds and 0 gives
    /// no delay.
    /// </summary>
    private float ChangeFrameTimeToSeconds(int frame)
    {
        float runningSeconds = frame / 30f;
        return runningSeconds;
    }


}
