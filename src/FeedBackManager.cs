/*
 * Runs an in-game feedback questionnaire with a five-star rating, several single-choice questions
 * and a free-text comment, spread over two pages of a scrolling list. RegistListner routes every
 * button's click to ClickHandler. ClickHandler updates the button sprites or star colours and
 * stores each choice as a 1-based option number in a private field, where -1 means unanswered.
 * SubmitAnswers checks those fields, and the comment against the placeholder text captured in
 * Start, then saves a UserFeedback record asynchronously. The result is passed back to the main
 * thread, where ShowSendingResultMessage either rewards the player or re-enables sending for a
 * retry.
 */
using UnityEngine;

public class FeedBackManager : MonoBehaviour {

    /// <summary>
    /// Container for both question pages; paging moves it 700 units vertically in local space.
    /// </summary>
    public GameObject QuestionList;
    //rate game 
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject Star4;
    public GameObject Star5;

    //q1
    public GameObject QUserSource_FBPostInviteBtn;
    public GameObject QUserSource_RandomAdOnFBBtn;
    public GameObject QUserSource_SearchedOnFBBtn;
    public GameObject QUserSource_OtherBtn;
    //q2-4
    public GameObject Q1YesBtn;
    public GameObject Q1NoBtn;
    public GameObject Q2YesBtn;
    public GameObject Q2NoInsultingBtn;
    public GameObject Q2NoDistractingBtn;
    public GameObject Q2NoOtherReasonBtn;
    //q3
    public GameObject Q3YesBtn;
    public GameObject Q3NoBtn;
    public GameObject Q3NotPlayBtn;
    //q4
    public GameObject Q4YesBtn;
    public GameObject Q4NoBtn;
    //q5
    public GameObject Q5YesBtn;
    public GameObject Q5NotCareBtn;
    //q6
    public GameObject Q6YesBtn;
    public GameObject Q6NoBtn;

    public GameObject PageDownBtn;
    public GameObject PageUpBtn;

    public GameObject SendBtn;

    /// <summary>
    /// Status label shared by the submit flow: it shows "Submit...", validation errors and the save
    /// result, and is hidden again on paging up or returning to the game.
    /// </summary>
    public UILabel SendState;
    /// <summary>
    /// Free-text comment label; its text at Start is kept in HintText and counts as "no comment
    /// typed" for as long as it stays unchanged.
    /// </summary>
    public UILabel GeneralComments;
    /// <summary>
    /// Tween restarted from its beginning on every Send click.
    /// </summary>
    public TweenScale tweenScale;
    public GameObject GoBackToGameBtn;

    /// <summary>
    /// Each answer field holds the 1-based position of the chosen option in its question's button
    /// order, or -1 while unanswered, and SubmitAnswers refuses to send while any of them is -1;
    /// gameRate is the star count from 1 to 5.
    /// </summary>
    private int gameRate = -1;
    private int userSourceAnswer = -1;
    private int thinkBackgroundStoryFunAnswer = -1;
    private int thinkKingRemarksFunnyAnswer = -1;
    private int likeStrikeGameAnswer = -1;
    private int likePuppyAsCompanionAnswer = -1;
    private int likePlayOffineAnswer = -1;
    private int wouldInviteFBFriendAnswer = -1;
    private string Q2Comments;
    /// <summary>
    /// Placeholder comment text captured in Start; it is compared by value to detect an untouched
    /// comment box.
    /// </summary>
    private string HintText;

    /// <summary>
    /// Set only when UpdateGameRateIcon receives index 0.
    /// </summary>
    private bool cannotSend;
    private bool sendingResult;
    private bool getRemoteFeedBackTimeSuccess;

    // Use this for initialization
    void Start () 
    {
	    // Listeners are hooked up first, then HintText is read so it captures the label text
	    // before the player can type anything.
	    RegistListner();
        HintText = GeneralComments.text;
        // The panel starts on the first page, so only PageDown is available until the list has
        // been scrolled.
        PageUpBtn.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {

    }

    /// <summary>
    /// Records the rating, colours stars 1 to n white and the rest green, so the filled run grows
    /// left to right; for example, index 3 gives stars 1 to 3 Selected and stars 4 and 5 Default.
    /// Index 0 sets cannotSend and leaves the colours as they were.
    /// </summary>
    private void UpdateGameRateIcon(int currentPressedIndex)
    {
        Color Selected = new Color32(255, 255, 255, 255);
        Color Default = new Color32(0, 124, 11, 255);

        // Stored before the colour branches, so gameRate changes even for values those branches
        // don't handle.
        gameRate = currentPressedIndex;

        if(currentPressedIndex == 0)
        {
            cannotSend = true;
        }
        else if(currentPressedIndex == 1)
        {
            Star1.GetComponent<UISprite>().color = Selected;
            Star2.GetComponent<UISprite>().color = Default;
            Star3.GetComponent<UISprite>().color = Default;
            Star4.GetComponent<UISprite>().color = Default;
            Star5.GetComponent<UISprite>().color = Default;
        }
        else if (currentPressedIndex == 2)
        {
            Star1.GetComponent<UISprite>().color = Selected;
            Star2.GetComponent<UISprite>().color = Selected;
            Star3.GetComponent<UISprite>().color = Default;
            Star4.GetComponent<UISprite>().color = Default;
            Star5.GetComponent<UISprite>().color = Default;
        }
        else if (currentPressedIndex == 3)
        {
            Star1.GetComponent<UISprite>().color = Selected;
            Star2.GetComponent<UISprite>().color = Selected;
            Star3.GetComponent<UISprite>().color = Selected;
            Star4.GetComponent<UISprite>().color = Default;
            Star5.GetComponent<UISprite>().color = Default;
        }
        else if (currentPressedIndex == 4)
        {
            Star1.GetComponent<UISprite>().color = Selected;
            Star2.GetComponent<UISprite>().color = Selected;
            Star3.GetComponent<UISprite>().color = Selected;
            Star4.GetComponent<UISprite>().color = Selected;
            Star5.GetComponent<UISprite>().color = Default;
        }
        else if (currentPressedIndex == 5)
        {
            Star1.GetComponent<UISprite>().color = Selected;
            Star2.GetComponent<UISprite>().color = Selected;
            Star3.GetComponent<UISprite>().color = Selected;
            Star4.GetComponent<UISprite>().color = Selected;
            Star5.GetComponent<UISprite>().color = Selected;
        }
    }

    /// <summary>
    /// Single click target for every registered button; it compares the sender by reference against
    /// each field and runs the first matching branch. Choosing an option sets its sprite to Pressed
    /// and every sibling in that question to Null, so each question behaves like a radio group, and
    /// the option's 1-based position goes into the answer field. Clicking the same option again
    /// only reapplies the same state.
    /// </summary>
    private void ClickHandler(GameObject button)
    {
        #region rating gameplay
        if (button == Star1)
        {
            UpdateGameRateIcon(1);
        }
        else if (button == Star2)
        {
            UpdateGameRateIcon(2);
        }
        else if (button == Star3)
        {
            UpdateGameRateIcon(3);
        }
        else if (button == Star4)
        {
            UpdateGameRateIcon(4);
        }
        else if (button == Star5)
        {
            UpdateGameRateIcon(5);
        }
        #endregion

        #region q1 , user source
        else if (button == QUserSource_FBPostInviteBtn)
        {
            QUserSource_FBPostInviteBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            QUserSource_RandomAdOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_SearchedOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_OtherBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            // Option numbers follow button order: FBPostInvite is 1, RandomAdOnFB 2, SearchedOnFB
            // 3 and Other 4.
            userSourceAnswer = 1;
        }
        else if (button == QUserSource_RandomAdOnFBBtn)
        {
            QUserSource_FBPostInviteBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_RandomAdOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            QUserSource_SearchedOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_OtherBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            userSourceAnswer = 2;
        }
        else if (button == QUserSource_SearchedOnFBBtn)
        {
            QUserSource_FBPostInviteBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_RandomAdOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_SearchedOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            QUserSource_OtherBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            userSourceAnswer = 3;
        }
        else if (button == QUserSource_OtherBtn)
        {
            QUserSource_FBPostInviteBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_RandomAdOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_SearchedOnFBBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            QUserSource_OtherBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            userSourceAnswer = 4;
        }
        #endregion

        #region q2-4
        else if (button == Q1YesBtn)
        {
            // The Q1 and Q2 buttons feed thinkBackgroundStoryFunAnswer and
            // thinkKingRemarksFunnyAnswer, Q3 to Q6 feed the strike, puppy, offline and invite
            // fields, and these field names decide which UserFeedback property each answer lands
            // in.
            Q1YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q1NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            thinkBackgroundStoryFunAnswer = 1;
        }
        else if (button == Q1NoBtn)
        {
            Q1YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q1NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            thinkBackgroundStoryFunAnswer = 2;
        }
        else if (button == Q2YesBtn)
        {
            Q2YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q2NoInsultingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoDistractingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoOtherReasonBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            // Yes is 1 and the three No reasons are 2 to 4, so one field carries both the answer
            // and the reason.
            thinkKingRemarksFunnyAnswer = 1;
        }
        else if (button == Q2NoInsultingBtn)
        {
            Q2YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoInsultingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q2NoDistractingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoOtherReasonBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            thinkKingRemarksFunnyAnswer = 2;
        }
        else if (button == Q2NoDistractingBtn)
        {
            Q2YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoInsultingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoDistractingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q2NoOtherReasonBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            thinkKingRemarksFunnyAnswer = 3;
        }
        else if (button == Q2NoOtherReasonBtn)
        {
            Q2YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoInsultingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoDistractingBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q2NoOtherReasonBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            thinkKingRemarksFunnyAnswer = 4;
        }
        #endregion

        #region q3
        else if (button == Q3YesBtn)
        {
            Q3YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q3NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q3NotPlayBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            likeStrikeGameAnswer = 1;
        }
        else if (button == Q3NoBtn)
        {
            Q3YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q3NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q3NotPlayBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            likeStrikeGameAnswer = 2;
        }
        else if (button == Q3NotPlayBtn)
        {
            Q3YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q3NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q3NotPlayBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            // Q3NotPlay is a third option, stored as 3.
            likeStrikeGameAnswer = 3;
        }
        #endregion

        #region q4
        else if (button == Q4YesBtn)
        {
            Q4YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q4NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            likePuppyAsCompanionAnswer = 1;
        }
        else if (button == Q4NoBtn)
        {
            Q4YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q4NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            likePuppyAsCompanionAnswer = 2;
        }
        #endregion

        #region q5
        else if (button == Q5YesBtn)
        {
            Q5YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q5NotCareBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            likePlayOffineAnswer = 1;
        }
        else if (button == Q5NotCareBtn)
        {
            Q5YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q5NotCareBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            likePlayOffineAnswer = 2;
        }
        #endregion

        #region q6
        else if (button == Q6YesBtn)
        {
            Q6YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            Q6NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            wouldInviteFBFriendAnswer = 1;
        }
        else if (button == Q6NoBtn)
        {
            Q6YesBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
            Q6NoBtn.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
            wouldInviteFBFriendAnswer = 2;
        }
        #endregion

        #region functional btn
        else if (button == PageDownBtn)
        {
            // Paging down shifts the list up by 700 units to show the second page and only then
            // shows Send, so submitting is only reachable from the second page; hiding PageDown
            // keeps the offset from being applied twice.
            PageDownBtn.SetActive(false);
            PageUpBtn.SetActive(true);
            QuestionList.gameObject.transform.localPosition += new Vector3(0, 700, 0);
            SendBtn.SetActive(true);
        }
        else if (button == PageUpBtn)
        {
            PageUpBtn.SetActive(false);
            PageDownBtn.SetActive(true);
            // Exact reverse of the page-down offset; the status label, Send and the return button
            // are hidden so the first page shows no submit controls.
            QuestionList.gameObject.transform.localPosition -= new Vector3(0, 700, 0);
            GoBackToGameBtn.SetActive(false);
            SendState.gameObject.SetActive(false);
            SendBtn.SetActive(false);
        }
        else if(button == GoBackToGameBtn)
        {
            // Resets the send area to its pre-submit state with Send clickable again, then closes
            // the window through RunOutChipsManager and re-enables the menu.
            GoBackToGameBtn.SetActive(false);
            SendState.gameObject.SetActive(false);
            SendBtn.SetActive(true);
            SendBtn.GetComponent<BoxCollider>().enabled = true;
            RunOutChipsManager.Instance.CloseWindow();
            MenuHelper.EnableMenu(true);
        }
        else if (button == SendBtn)
        {
            // Only shows "Submit..." and restarts the tween from the beginning; no answers are
            // checked in this branch.
            SendState.gameObject.SetActive(true);
            tweenScale.enabled = true;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
            SendState.text = "Submit...";
        }
        #endregion
    }

    /// <summary>
    /// Validates, then saves. Every answer must be set, and a comment is required unless the rating
    /// is 5: gameRate 4 with the placeholder still in GeneralComments fails the check, while
    /// gameRate 5 with the placeholder passes.
    /// </summary>
    void SubmitAnswers()
    {
        if(gameRate == -1 || 
            userSourceAnswer == -1 ||
            thinkBackgroundStoryFunAnswer == -1 ||
            thinkKingRemarksFunnyAnswer == -1 ||
            likeStrikeGameAnswer == -1 || 
            likePuppyAsCompanionAnswer == -1 ||
            likePlayOffineAnswer == -1 ||
            wouldInviteFBFriendAnswer == -1 ||
            ((gameRate != 5) && (GeneralComments.text.Equals(HintText))))
        {
            // A missing rating is reported first and its message stays up; any other gap shows a
            // message that hides itself after 1.5 seconds.
            if(gameRate == -1)
            {
                SendState.text = "You Haven't Marked Game Rate...";
            }
            else
            {
                SendState.text = "Need to complete all questions...";
                ExecuteTimer.ExecuteAfterSeconds(1.5f, () =>
                {
                    SendState.gameObject.SetActive(false);
                });
            }
        }
        else
        {
            // The Send collider stays disabled for the whole save so repeated clicks cannot start
            // parallel saves; only the failure path turns it back on.
            SendBtn.GetComponent<BoxCollider>().enabled = false;

            // Reachable only when gameRate is 5, because the check above rejects the placeholder
            // for every other rating; the hint text is then sent as an empty comment instead of
            // being saved as if the player wrote it.
            if (GeneralComments.text.Equals(HintText))
            {
                GeneralComments.text = string.Empty;
            }
            UserFeedback userFeedback = new UserFeedback
            {
                UserComeFrom = userSourceAnswer,
                ThinkBackgroundStoryFun = thinkBackgroundStoryFunAnswer,
                ThinkKingRemarksFunny = thinkKingRemarksFunnyAnswer,
                LikeStrikeGame = likeStrikeGameAnswer,
                LikePuppyAsCompanion = likePuppyAsCompanionAnswer,
                LikePlayOffine = likePlayOffineAnswer,
                WouldInviteFBFriend = wouldInviteFBFriendAnswer,
                GeneralComments = GeneralComments.text,
                GameRate = gameRate
            };
            // The continuation may run off Unity's main thread, so all UI and account work is
            // handed to ExecuteTimer.ExecuteInMainThread rather than touching GameObjects here.
            userFeedback.SaveAsync().ContinueWith(t =>
            {
                // True means the record was saved; false takes the retry path.
                if (t.Result == true)
                {
                    ExecuteTimer.ExecuteInMainThread(() =>
                    {
                        ShowSendingResultMessage(true);
                    });
                }
                else
                {
                    ExecuteTimer.ExecuteInMainThread(() =>
                    {
                        ShowSendingResultMessage(false);
                    });
                }
            });
        }
    }
    /// <summary>
    /// Runs on the main thread. On success it pays 10,000 bonus credits, swaps Send for the return
    /// button and stamps the feedback time. On failure it keeps the answers and re-enables Send so
    /// the player can retry.
    /// </summary>
    void ShowSendingResultMessage(bool sendingResult)
    {
        SendState.gameObject.SetActive(true);
        if (sendingResult == true)
        {
            SendState.text = "Thank you for your feedback. You've earned 10,000 chips for helping improve the game.";
            GamePlayer.Instance.AddBonusCreditsToAccount(10000, true);
            GoBackToGameBtn.SetActive(true);
            SendBtn.SetActive(false);
            // Stored in UTC, then SyncLocalUserAccount is called to push the updated account.
            LocalUserAccount.GetInstance().LatestFeedBackTime = System.DateTime.UtcNow;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
            getRemoteFeedBackTimeSuccess = false;
        }
        else
        {
            SendBtn.GetComponent<BoxCollider>().enabled = true;
            SendState.text = "sending failure! Please Retry...";
        }
    }


    /// <summary>
    /// Assigns ClickHandler as the onClick of each button's NGUI UIEventListener, rather than
    /// adding to it, so any handler set earlier on these objects is replaced. A new button needs
    /// both a line here and a branch in ClickHandler.
    /// </summary>
    void RegistListner()
    {
        UIEventListener.Get(Star1).onClick = ClickHandler;
        UIEventListener.Get(Star2).onClick = ClickHandler;
        UIEventListener.Get(Star3).onClick = ClickHandler;
        UIEventListener.Get(Star4).onClick = ClickHandler;
        UIEventListener.Get(Star5).onClick = ClickHandler;

        UIEventListener.Get(QUserSource_FBPostInviteBtn).onClick = ClickHandler;
        UIEventListener.Get(QUserSource_RandomAdOnFBBtn).onClick = ClickHandler;
        UIEventListener.Get(QUserSource_SearchedOnFBBtn).onClick = ClickHandler;
        UIEventListener.Get(QUserSource_OtherBtn).onClick = ClickHandler;
        //Q1
        UIEventListener.Get(Q1YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q1NoBtn).onClick = ClickHandler;
        //Q2
        UIEventListener.Get(Q2YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q2NoInsultingBtn).onClick = ClickHandler;
        UIEventListener.Get(Q2NoDistractingBtn).onClick = ClickHandler;
        UIEventListener.Get(Q2NoOtherReasonBtn).onClick = ClickHandler;
        //Q3
        UIEventListener.Get(Q3YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q3NoBtn).onClick = ClickHandler;
        UIEventListener.Get(Q3NotPlayBtn).onClick = ClickHandler;
        //Q4
        UIEventListener.Get(Q4YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q4NoBtn).onClick = ClickHandler;
        //Q5
        UIEventListener.Get(Q5YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q5NotCareBtn).onClick = ClickHandler;
        //Q6
        UIEventListener.Get(Q6YesBtn).onClick = ClickHandler;
        UIEventListener.Get(Q6NoBtn).onClick = ClickHandler;

        UIEventListener.Get(PageDownBtn).onClick = ClickHandler;
        UIEventListener.Get(PageUpBtn).onClick = ClickHandler;

        UIEventListener.Get(SendBtn).onClick = ClickHandler;

        //go back to game
        UIEventListener.Get(GoBackToGameBtn).onClick = ClickHandler;
    }
}
