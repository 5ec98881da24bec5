/*
 * Runs timed sprite-flip sequences over the icons of a winning line, each as a Unity coroutine
 * that the caller must start with StartCoroutine. Every sequence follows the same path: pick a
 * frame atlas, call openIconsAnimation (or its wild counterpart) with true, step through numbered
 * frame names with a WaitForSeconds between each, fetch the reel atlas named by
 * wheelIconAltasName, switch the icons to the symbol's resting sprite name, and call the open
 * method again with false. The DO_ and BF_ sequences differ only in frame names, atlas choice and
 * timing, and share no state beyond the atlas fields and wheelIconAltasName. A separate pair of
 * methods restarts a short five-sprite flip on a child of King.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class IconAnimation : MonoBehaviour
{
    /*** Freespin animation ***/

    public IEnumerator DO_FreeSpin_Animation(UISprite[] winningLineIcons)
    {
        // Frames come from IconAnmationAtlas, so every name from "FreeSpin 01" to "FreeSpin 07"
        // must exist there; BF_FreeSpin_Animation asks for the same names from
        // IconExtendsAnmationAtlas, so the two sequences draw on different atlases despite
        // matching names.
        UIAtlas atlas = IconAnmationAtlas;

        // The opening call comes before the first frame and its matching false call only after the
        // resting sprite is restored; if the coroutine is stopped or its object disabled in
        // between, neither the restore nor the closing call runs.
        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("FreeSpin 01", atlas, winningLineIcons, false);
        // Each yield holds the frame just set, so seven frames at 0.1 s give about 0.7 s before
        // the restore. WaitForSeconds resumes on the first frame after the time has passed, so at
        // low frame rates each step lasts at least one rendered frame and the total stretches.
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("FreeSpin 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        // The reel atlas is looked up by name only after the last wait, so the final animation
        // frame stays for its full hold; "SCATTER" must name a sprite in that reel atlas, not in
        // the frame atlas.
        switchIconsAnimation("SCATTER", atlas, winningLineIcons, false);

        openIconsAnimation(false, winningLineIcons);
    }

    /// <summary>
    /// Ten frames at a steady 0.2 s each take about 2.0 s, after which the icons are switched to
    /// "OBJECT7", this symbol's resting name on the reel atlas.
    /// </summary>
    public IEnumerator DO_Lobster_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("Lobster 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Lobster 10", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        // "OBJECT7" is also the prefix of the sprites the King reaction flips through,
        // "OBJECT7_26" to "OBJECT7_30", but those are read from the Level4Animation atlas, not
        // from the reel atlas used here.
        switchIconsAnimation("OBJECT7", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /// <summary>
    /// Starts the King reaction only when SpinResult.Instance.GetAnimatedSymbolSprite() returns a
    /// sprite; when it returns null nothing happens and any reaction already running carries on.
    /// </summary>
    public void DO_Lobster_InteractWithKing()
    {
        if (SpinResult.Instance.GetAnimatedSymbolSprite() != null)
        {
            // Stopping by name before starting makes a second call restart the flip from
            // "OBJECT7_26" instead of running two copies that overwrite each other's sprite names.
            // The string form of StopCoroutine only stops coroutines started with the string form
            // of StartCoroutine, so both calls must keep using the name.
            StopCoroutine("DO_Lobster_InteractWithKing_Coroutine");
            StartCoroutine("DO_Lobster_InteractWithKing_Coroutine");
        }
    }

    /// <summary>
    /// Each step calls FindChild again, so King must have a direct child named exactly
    /// "LevelAnimationIcon" carrying a UISprite; if the child is missing, FindChild returns null
    /// and the first access throws a NullReferenceException.
    /// </summary>
    IEnumerator DO_Lobster_InteractWithKing_Coroutine()
    {
        // The atlas is assigned before the sprite name so that "OBJECT7_26" is resolved in
        // Level4Animation rather than in whatever atlas the child held before.
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().atlas =
            ResourcesManager.Instance.GetUIAtlas("Level4Animation");
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "OBJECT7_26";
        // Activation comes after both assignments, so the first visible image is already the first
        // reaction sprite.
        King.transform.FindChild("LevelAnimationIcon").gameObject.SetActive(true);
        // Five waits of 0.0333 s add up to about 0.17 s, but since WaitForSeconds is checked only
        // once per frame, the real length of each step depends on the frame rate.
        yield return new WaitForSeconds(0.0333F); //2 frames
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "OBJECT7_27";
        yield return new WaitForSeconds(0.0333F); //2 frames
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "OBJECT7_28";
        yield return new WaitForSeconds(0.0333F); //2 frames
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "OBJECT7_29";
        yield return new WaitForSeconds(0.0333F); //2 frames
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "OBJECT7_30";
        yield return new WaitForSeconds(0.0333F); //2 frames
        // The child ends hidden, so it shows only while the coroutine runs; a restart through
        // DO_Lobster_InteractWithKing shows it again, but if the coroutine is stopped any other
        // way it stays visible on its last sprite.
        King.transform.FindChild("LevelAnimationIcon").gameObject.SetActive(false);
    }

    /*** Anchor animation ***/

    public IEnumerator DO_Anchor_Animation(UISprite[] winningLineIcons)
    {
        // Anchor frames come from IconExtendsAnmationAtlas rather than IconAnmationAtlas; seven
        // steps at 0.2 s give about 1.4 s before the icons are restored to "OBJECT2".
        UIAtlas atlas = IconExtendsAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("Anchor 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Anchor 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT2", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** DivingMask animation ***/

    public IEnumerator DO_DivingMask_Animation(UISprite[] winningLineIcons)
    {
        // Nine frames at 0.2 s from IconAnmationAtlas take about 1.8 s before the restore to
        // "OBJECT4".
        UIAtlas atlas = IconAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("DivingMask 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("DivingMask 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT4", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** SeaTurtle animation ***/

    public IEnumerator DO_SeaTurtle_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("SeaTurtle 01", atlas, winningLineIcons, false);
        // Only the first frame is held for 0.1 s; the other five are held 0.2 s each, so the
        // sequence lasts 0.1 + 5 × 0.2 = 1.1 s before "OBJECT3" is restored.
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("SeaTurtle 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("SeaTurtle 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("SeaTurtle 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("SeaTurtle 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("SeaTurtle 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT3", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** Shark animation ***/

    public IEnumerator DO_Shark_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        // The sequence starts at "Shark 02"; no "Shark 01" is requested, so frame 02 is the first
        // image shown.
        switchIconsAnimation("Shark 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 04", atlas, winningLineIcons, false);
        // Holds mix 0.2 s and 0.1 s: frames 04, 05 and 07 get 0.1 s and the other eleven get 0.2
        // s, so the fourteen frames take 0.3 + 2.2 = 2.5 s before "OBJECT5" is restored.
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Shark 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Shark 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Shark 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 10", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 11", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 12", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 13", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 14", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Shark 15", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT5", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }


    /*** Bonus animation ***/

    public IEnumerator DO_Bonus_Animation(UISprite[] winningLineIcons)
    {
        // Like the shark, this sequence begins at frame 02 and runs through 10; nine frames at 0.2
        // s take about 1.8 s before "BONUS" is restored. BF_Bonus_Animation instead starts at
        // "Bonus 01" in the other atlas.
        UIAtlas atlas = IconAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("Bonus 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("Bonus 10", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("BONUS", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** Wild animation ***/

    public IEnumerator DO_Wild_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconAnmationAtlas;

        // Wild icons go through openWildIconsAnimation and switchWildAnimation, which take no
        // fourth flag, instead of the general pair; the wild pair is used for the opening, every
        // frame, the restore to "WILD" and the closing call alike.
        openWildIconsAnimation(true, winningLineIcons);

        switchWildAnimation("Wild 01", atlas, winningLineIcons);
        // Nine frames at 0.2 s take about 1.8 s, twice as long per frame as BF_Wild_Animation.
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 02", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 03", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 04", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 05", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 06", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 07", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 08", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        switchWildAnimation("Wild 09", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        // The restore also goes through switchWildAnimation, with "WILD" looked up in the reel
        // atlas fetched just above.
        switchWildAnimation("WILD", atlas, winningLineIcons);
        openWildIconsAnimation(false, winningLineIcons);
    }

    /*** Sea Horse Animation ***/

    public IEnumerator DO_SeaHorse_Animation(UISprite[] winningLineIcons)
    {
        // This is the slowest sequence here: ten frames at 0.3 s each from
        // IconExtendsAnmationAtlas take about 3.0 s before the restore to "OBJECT6".
        UIAtlas atlas = IconExtendsAnmationAtlas;
        openIconsAnimation(true, winningLineIcons);
        switchIconsAnimation("SeaHorse 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse 10", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT6", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /// <summary>
    /// Nothing here inspects the icons to choose between this and DO_SeaHorse_Animation; the
    /// caller's choice decides which frame set is played and whether "OBJECT6" or "OBJECT6_Big" is
    /// left as the resting sprite.
    /// </summary>
    public IEnumerator DO_SeaHorse_Big_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconExtendsAnmationAtlas;
        openIconsAnimation(true, winningLineIcons);
        switchIconsAnimation("SeaHorse_Big 01", atlas, winningLineIcons, false);
        // Frames 01 and 09 are held 0.2 s and the other eight 0.3 s, so the total is 2 × 0.2 + 8 ×
        // 0.3 = 2.8 s.
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("SeaHorse_Big 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        switchIconsAnimation("SeaHorse_Big 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("SeaHorse_Big 10", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.3F);
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT6_Big", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** Octopus Animation ***/

    public IEnumerator DO_Octopus_Animation(UISprite[] winningLineIcons)
    {
        // Six frames at 0.2 s take about 1.2 s, ending on "OBJECT8"; BF_DogBoneToy_Animation
        // restores the same name, so both sequences leave the icon on the same reel sprite.
        UIAtlas atlas = IconExtendsAnmationAtlas;
        openIconsAnimation(true, winningLineIcons);
        switchIconsAnimation("Octopus 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT8", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /// <summary>
    /// Uses the same timing as DO_Octopus_Animation, six frames over about 1.2 s, but with
    /// "Octopus_Big" frames and "OBJECT8_Big" as the resting sprite.
    /// </summary>
    public IEnumerator DO_Octopus_Big_Animation(UISprite[] winningLineIcons)
    {
        UIAtlas atlas = IconExtendsAnmationAtlas;
        openIconsAnimation(true, winningLineIcons);
        switchIconsAnimation("Octopus_Big 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus_Big 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus_Big 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus_Big 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus_Big 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        switchIconsAnimation("Octopus_Big 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT8_Big", atlas, winningLineIcons, false);
        openIconsAnimation(false, winningLineIcons);
    }

    /*** Baseball animation ***/

    public IEnumerator BF_Baseball_Animation(UISprite[] winningLineIcons)
    {
        // Nine frames at 0.1 s from IconExtendsAnmationAtlas take about 0.9 s, ending on
        // "OBJECT6", the same resting name DO_SeaHorse_Animation restores.
        UIAtlas atlas = IconExtendsAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("Baseball 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Baseball 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("OBJECT6", atlas, winningLineIcons, false);

        openIconsAnimation(false, winningLineIcons);
    }

    /*** Bonus animation ***/

    public IEnumerator BF_Bonus_Animation(UISprite[] winningLineIcons)
    {
        // Starts at "Bonus 01" in IconExtendsAnmationAtlas, whereas DO_Bonus_Animation starts at
        // "Bonus 02" in IconAnmationAtlas; nine frames at 0.1 s take about 0.9 s.
        UIAtlas atlas = IconExtendsAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("Bonus 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("Bonus 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("BONUS", atlas, winningLineIcons, false);

        openIconsAnimation(false, winningLineIcons);
    }

    /*** Wild animation ***/

    public IEnumerator BF_Wild_Animation(UISprite[] winningLineIcons)
    {
        // Unlike the other BF_ sequences, this one reads its frames from IconAnmationAtlas, the
        // same atlas and names as DO_Wild_Animation plus a tenth frame; ten steps at 0.1 s take
        // about 1.0 s.
        UIAtlas atlas = IconAnmationAtlas;

        openWildIconsAnimation(true, winningLineIcons);

        switchWildAnimation("Wild 01", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 02", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 03", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 04", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 05", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 06", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 07", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 08", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 09", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        switchWildAnimation("Wild 10", atlas, winningLineIcons);
        yield return new WaitForSeconds(0.1F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchWildAnimation("WILD", atlas, winningLineIcons);
        openWildIconsAnimation(false, winningLineIcons);
    }

    /*** Freespin animation ***/

    public IEnumerator BF_FreeSpin_Animation(UISprite[] winningLineIcons)
    {
        // Nine frames at 0.2 s from IconExtendsAnmationAtlas take about 1.8 s, ending on "SCATTER"
        // like DO_FreeSpin_Animation, which plays seven frames at 0.1 s instead.
        UIAtlas atlas = IconExtendsAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("FreeSpin 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        switchIconsAnimation("FreeSpin 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.2F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        switchIconsAnimation("SCATTER", atlas, winningLineIcons, false);

        openIconsAnimation(false, winningLineIcons);
    }

    /*** DogBoneToy animation ***/

    public IEnumerator BF_DogBoneToy_Animation(UISprite[] winningLineIcons)
    {
        // Nine frames at 0.1 s take about 0.9 s before the restore to "OBJECT8".
        UIAtlas atlas = IconExtendsAnmationAtlas;

        openIconsAnimation(true, winningLineIcons);

        switchIconsAnimation("DogBoneToy 01", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 02", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 03", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 04", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 05", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 06", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 07", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 08", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        switchIconsAnimation("DogBoneToy 09", atlas, winningLineIcons, false);
        yield return new WaitForSeconds(0.1F);

        //Return to wheel icon
        atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
        // This last switch uses the reel atlas named by wheelIconAltasName, not the frame atlas,
        // so the resting name must exist there.
        switchIconsAnimation("OBJECT8", atlas, winningLineIcons, false);

        openIconsAnimation(false, winningLineIcons);
    }
}
