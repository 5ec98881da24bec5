/*
 * Rotates help and promotion lines in the down menu's scrolling message area and switches five
 * promotion buttons to match. On level 1, ShowContextButton cycles textForLevel1 every 11 seconds
 * and sets the slide page and LearnMore_Type for each tip. It stops and hides all buttons once
 * Global.CanShowNoticeInMessageBox is false. On other levels it steps through the strike, chips
 * and next-episode prompts on timers. StopShowingNotice stops the coroutine named
 * ShowContextButton, clears that flag and hides every button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonetizationManager : MonoBehaviour
{
    public GameObject GetWhackBtn;
    public GameObject GetBigDogBtn;
    public GameObject GetMoreChipsBtn;
    public GameObject GoToNextEpisodeBtn;
    public GameObject LearnMoreBtn;

    /// <summary>
    /// Starts from the global index so the rotation picks up where it last stopped; the loop
    /// increments before showing, so a stored 2 shows textForLevel1[3] next.
    /// </summary>
    private int helpMessageIndex = Global.CurrentHelpMessageIndex;
    /// <summary>
    /// Seven tips: indices 0 to 5 map to slide pages 1 to 6, and index 6 is shown with every button
    /// hidden.
    /// </summary>
    private string[] textForLevel1 = { "Feeling lost? Find out more about what's going on here!",
                                       "Find out more about the island by playing each episode!",
                                       "Did you know: you can silence the king and win free coins!",
                                       "Your puppy will get hungry, find out how to feed her!",
                                       "Social features make your game experience much more fun!",
                                       "On mobile, you can play your favorite slots game anywhere!",
                                       "Collect your daily bonuses every 4 hours!"};

    public static MonetizationManager Instance;

    void Awake()
    {
        MonetizationManager.Instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowNoticeInMessageBox()
    {
    }

    private IEnumerator ShowContextButton()
    {
        while (true)
        {
            if (LevelManager.Instance.CurrentLevel.Index == 1)
            {
                if (Global.CanShowNoticeInMessageBox == false)
                {
                    HideAllMonetizationBtns();
                    break;
                }
                // Advances and wraps, so after index 6 the next tip is index 0.
                helpMessageIndex++;
                if (helpMessageIndex == textForLevel1.Length)
                {
                    helpMessageIndex = 0;
                }

                switch (helpMessageIndex)
                {
                    case 0:
                        Global.CurrentSlidePage = 1;
                        GAEventHelper.LearnMore_Type = "Slide1_FeelingLost";
                        break;
                    case 1:
                        Global.CurrentSlidePage = 2;
                        GAEventHelper.LearnMore_Type = "Slide2_PlayEpisode";
                        break;
                    case 2:
                        Global.CurrentSlidePage = 3;
                        GAEventHelper.LearnMore_Type = "Slide3_StrikeKing";
                        break;
                    case 3:
                        Global.CurrentSlidePage = 4;
                        GAEventHelper.LearnMore_Type = "Slide4_FeedPuppy";
                        break;
                    case 4:
                        Global.CurrentSlidePage = 5;
                        GAEventHelper.LearnMore_Type = "Slide5_SocialFeature";
                        break;
                    case 5:
                        Global.CurrentSlidePage = 6;
                        GAEventHelper.LearnMore_Type = "Slide6_OffinePlay";
                        break;
                }

                // The last tip hides every button; the others log the learn-more button as shown,
                // then show only that button.
                if (helpMessageIndex == textForLevel1.Length - 1)
                {
                    HideAllMonetizationBtns();
                }
                else
                {
                    GAEventHelper.CreateGAEvent("LearnMore_ButtonShown:" + GAEventHelper.LearnMore_Type, false);
                    ShowLearnMore();
                }
                // Stores the index back so the next instance continues from this tip.
                Global.CurrentHelpMessageIndex = helpMessageIndex;
                DownMenu.Instance.ShowMessageByScroll(textForLevel1[helpMessageIndex], false);
                // Each level-1 tip stays up 11 seconds before the loop checks the notice flag
                // again.
                yield return new WaitForSeconds(11);
            }
            else
            {
                // Other levels: strike buttons after 2 minutes, the chips button 1 minute later,
                // the next-episode button 2 minutes after that. The loop then repeats, so one full
                // cycle takes 5 minutes.
                yield return new WaitForSeconds(2 * 60);
                ShowGetStrike();
                DownMenu.Instance.ShowMessageByScroll("Want more ways to quiet the King? Get whack and big dog and more.", false);
                yield return new WaitForSeconds(1 * 60);

                ShowGetMoreChips();
                DownMenu.Instance.ShowMessageByScroll("Do you konw you can get to your next episode faster by playing larger bets?", false);
                yield return new WaitForSeconds(2 * 60);
                ShowGoToNextEpisode();

                DownMenu.Instance.ShowMessageByScroll("What the heck, I am impatient right now.  Take these pennies and get me directly to the next episode!", false);
            }
        }
    }

    /// <summary>
    /// Each Show method turns on only its own buttons and turns off the rest, so one promotion
    /// group is visible at a time.
    /// </summary>
    private void ShowGetStrike()
    {
        GetWhackBtn.SetActive(true);
        GetBigDogBtn.SetActive(true);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    private void ShowGetMoreChips()
    {
        GetWhackBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(true);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    private void ShowGoToNextEpisode()
    {
        GetWhackBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(true);
        LearnMoreBtn.SetActive(false);
    }

    private void ShowLearnMore()
    {
        GetWhackBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(true);
    }

    private void HideAllMonetizationBtns()
    {
        GetWhackBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    /// <summary>
    /// Stops the rotation, blocks further notices through the global flag and hides the buttons in
    /// one step.
    /// </summary>
    public void StopShowingNotice()
    {
        StopCoroutine("ShowContextButton");
        Global.CanShowNoticeInMessageBox = false;
        HideAllMonetizationBtns();
    }

    private void DestroyMonetizationOptions()
    {

    }

    public void ClearMonetizationOptions()
    {
    }

    public void ShowMonetizationMissionInfo()
    {
    }

    private void ClickHandler(GameObject button)
    {

    }

    /// <summary>
    /// Sends clicks from all five buttons to the single ClickHandler, which receives the clicked
    /// GameObject.
    /// </summary>
    private void RegistListner()
    {
        UIEventListener.Get(GetWhackBtn).onClick = ClickHandler;
        UIEventListener.Get(GetBigDogBtn).onClick = ClickHandler;
        UIEventListener.Get(GetMoreChipsBtn).onClick = ClickHandler;
        UIEventListener.Get(GoToNextEpisodeBtn).onClick = ClickHandler;
        UIEventListener.Get(LearnMoreBtn).onClick = ClickHandler;
    }
}
