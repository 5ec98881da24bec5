/*
 * Drives a five-star rating popup. CheckShowRateUsWindowCondition decides whether to offer it, and
 * ShowRateAppPopupWindow opens it on the star panel. Every button registered in RegisterListner
 * goes to ClickHandler, which moves between the star, suggestion and review panels. The chosen
 * rating lives in gameRate, which the star display, the remote save and the local record all read.
 * RecordUserRateInfo saves the rating and suggestion remotely. Only when that save succeeds does
 * UploadRateInfo write a JSON RateInfo into the local account and mark the user as asked, which
 * stops the popup from being offered again.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class RateAppManager : MonoBehaviour
{
    #region Rate Info Json Data Structure
    /// <summary>
    /// Record serialized with LitJson into LocalUserAccount.AppRate. It holds when the answer was
    /// recorded, which of the close, later or never paths was taken, and the star count (0 if none
    /// was picked).
    /// </summary>
    public struct RateInfo
    {
        public DateTime CreatedAt;

        public bool IsQuitActively;

        public bool IsLater;

        public bool IsNever;

        public int Rate;
    }
    #endregion

    public GameObject RateUsWindow;
    public GameObject CloseBtn;
    public UILabel RemindInfo;

    public GameObject RateContent;
    public GameObject OkBtn;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject Star4;
    public GameObject Star5;

    public GameObject SuggestionContent;
    public GameObject SubmitBtn;
    public UILabel Suggestion;

    public GameObject ReviewContent;
    public GameObject RateItBtn;
    public GameObject ReminderLaterBtn;
    public GameObject NoThanksBtn;

    /// <summary>
    /// Set in Awake. Each new instance replaces the previous one.
    /// </summary>
    public static RateAppManager Instance;
    
    /// <summary>
    /// Star count from 0 to 5. It is 0 until a star is clicked and is never reset, so reopening the
    /// popup shows the last choice.
    /// </summary>
    private int gameRate;
    /// <summary>
    /// The suggestion label's starting text, captured in Start. Later text equal to it counts as
    /// "no suggestion entered".
    /// </summary>
    private string defaultSuggestion;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        defaultSuggestion = Suggestion.text;

        RegisterListner();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns true only when all four hold: the network is reachable, the last spin was a BigWin
    /// or HugeWin, the user has not been marked as asked, and the player's level is at least 10.
    /// </summary>
    public bool CheckShowRateUsWindowCondition()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(SpinResult.Instance.WinType == WinType.HugeWin || SpinResult.Instance.WinType == WinType.BigWin)
            {
                if (LocalUserAccount.GetInstance().HasAskedToRateApp == false)
                {
                    if (LevelUpManager.GetCurrentLevelProperties().Level >= 10)
                    {
                        return true;
                    }
                    
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Always opens on the star panel with the close button and reminder hidden. It redraws the
    /// stars from gameRate, which may still hold an earlier choice.
    /// </summary>
    public void ShowRateAppPopupWindow()
    {
        RateUsWindow.SetActive(true);
        CloseBtn.SetActive(false);

        RateContent.SetActive(true);
        SuggestionContent.SetActive(false);
        ReviewContent.SetActive(false);
        
        RemindInfo.gameObject.SetActive(false);

        UpdateRateStars(gameRate);

        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    public void CloseRateAppPopupWindow()
    {
        // Skipped when the window is already hidden, so the popup manager is not told twice. This
        // matters because several paths, including the delayed close after a save, can call this.
        if (RateUsWindow.activeSelf == true)
        {
            var collider = SubmitBtn.GetComponent<BoxCollider>();
            // Re-enables the submit button that ClickHandler disables while a save is pending.
            collider.enabled = true;

            RateUsWindow.SetActive(false);

            PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        }
    }

    /// <summary>
    /// Dims all five stars, then lights the first rate of them. For example, rate 3 lights Star1 to
    /// Star3, and rate 0 leaves all five dimmed.
    /// </summary>
    private void UpdateRateStars(int rate)
    {
        Color32 highLight = new Color32(255, 255, 255, 255);
        Color32 lowLight = new Color32(7, 83, 45, 255);

        GameObject[] stars = new GameObject[] { Star1, Star2, Star3, Star4, Star5};
        for (int index = 0; index < stars.Length; index++)
        {
            stars[index].GetComponent<UISprite>().color = lowLight;
        }

        for (int index = 0; index < rate; index++)
        {
            stars[index].GetComponent<UISprite>().color = highLight;
        }
    }

    private void ProcessRateLogic(GameObject button)
    {
         // A button that is not a star leaves gameRate unchanged. Either way the stars are
         // redrawn.
         if (button == Star1)
         {
             gameRate = 1;
         }
         else if (button == Star2)
         {
             gameRate = 2;
         }
         else if (button == Star3)
         {
             gameRate = 3;
         }
         else if (button == Star4)
         {
             gameRate = 4;
         }
         else if (button == Star5)
         {
             gameRate = 5;
         }

         UpdateRateStars(gameRate);
    }

    /// <summary>
    /// Runs only after a successful remote save. Setting HasAskedToRateApp makes
    /// CheckShowRateUsWindowCondition return false from then on. SyncLocalUserAccount persists the
    /// flag and the JSON.
    /// </summary>
    private void UploadRateInfo(bool isQuitActively = false, bool isLater = false, bool isNever = false)
    {
        RateInfo rateInfo = new RateInfo();
        rateInfo.CreatedAt = DateTime.UtcNow;
        rateInfo.IsQuitActively = isQuitActively;
        rateInfo.IsLater = isLater;
        rateInfo.IsNever = isNever;
        rateInfo.Rate = gameRate;

        LocalUserAccount.GetInstance().HasAskedToRateApp = true;
        LocalUserAccount.GetInstance().AppRate = LitJson.JsonMapper.ToJson(rateInfo);
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// Shows the reminder label for 2 seconds and then hides it.
    /// </summary>
    private IEnumerator ShowRemindInfo()
    {
        RemindInfo.gameObject.SetActive(true);

        yield return new WaitForSeconds(2);

        RemindInfo.gameObject.SetActive(false);

        StopCoroutine("ShowRemindInfo");
    }

    private void ClickHandler(GameObject button)
    {
        if(button == Star1 || button == Star2 || button == Star3 || button == Star4 || button == Star5)
        {
            ProcessRateLogic(button);
        }
        else if (button == OkBtn)
        {
            // Pressing OK with no star chosen shows a reminder. Ratings 1 to 4 go to the
            // suggestion panel. Rating 5 goes to the review panel, or on the web player is saved
            // at once.
            if (gameRate < 1)
            {
                RemindInfo.text = "Please rate us 1 to 5 stars.";
                StartCoroutine("ShowRemindInfo");
            }
            else if(gameRate <= 4)
            {
                RateContent.SetActive(false);
                SuggestionContent.SetActive(true);
            }
            else
            {
                RateContent.SetActive(false);

                if (Global.IsWebPlayer == false)
                {
                    ReviewContent.SetActive(true);
                    CloseBtn.SetActive(true);
                }
                else
                {
                    CloseRateAppPopupWindow();
                    //submit the rate info and close the window
                    RecordUserRateInfo(false, false, false);
                }

                // A 5-star rating earns its 1000 bonus credits here, when OK is pressed. Lower
                // ratings earn theirs in RecordUserRateInfo once the save succeeds.
                GamePlayer.Instance.AddBonusCreditsToAccount(1000, true);
            }
        }
        else if (button == SubmitBtn)
        {
            // Untouched default text blocks submission and shows a red prompt.
            if(Suggestion.text.Equals(defaultSuggestion))
            {
                RemindInfo.gameObject.SetActive(true);
                RemindInfo.text = "Please kindly provide your comments/suggestions to help us do better.";
                RemindInfo.color = Color.red;
                return;
            }

            var collider = SubmitBtn.GetComponent<BoxCollider>();
            // Disabled to stop repeated submits while the save is pending. CloseRateAppPopupWindow
            // turns it back on.
            collider.enabled = false;
            
            RemindInfo.gameObject.SetActive(true);
            RemindInfo.color = Color.gray;
            RemindInfo.text = "Submitting...";

            RecordUserRateInfo(false, false, false);
        }
        else if (button == RateItBtn)
        {
            //close the rate window
            CloseRateAppPopupWindow();
            //record the rate info
            RecordUserRateInfo(false, false, false);
            //jump to rate app webpage
            Global.OpenAppInAppStore();
        }
        else if (button == ReminderLaterBtn)
        {
            //close the window
            CloseRateAppPopupWindow();
            //record the rate info
            RecordUserRateInfo(false, true, false);
        }
        else if (button == NoThanksBtn)
        {
            //close the window
            CloseRateAppPopupWindow();
            //record the rate info
            RecordUserRateInfo(false, false, true);
        }
        else if (button == CloseBtn)
        {
            //close the window
            CloseRateAppPopupWindow();
            //record the rate info
            RecordUserRateInfo(true, false, false);
        }
    }

    /// <summary>
    /// The three flags pass through to UploadRateInfo unchanged. The remote record itself carries
    /// only the rating and the suggestion, with the default text sent as an empty string.
    /// </summary>
    private void RecordUserRateInfo(bool isQuitActively = false, bool isLater = false, bool isNever = false)
    {
        string suggestion = Suggestion.text.Equals(defaultSuggestion) ? string.Empty : Suggestion.text;

        var userRateApp = new UserRateAPP
        {
            GameRate = gameRate,
            Suggestion = suggestion,
        };

        // On cancel, the window closes without recording anything locally. On a true result, the
        // credits, the success text and the local record follow, and the window closes after 1
        // second. Otherwise the save goes to Retry.
        var myTask = userRateApp.SaveAsync();
        myTask.ContinueWith(t =>
        {
            if (t.IsCanceled)
            {
                Logger.Log("Commit app rate info Canceled.");
                CloseRateAppPopupWindow();
                return;
            }
            else if (t.Result == true)
            {
                if (gameRate < 5)
                    GamePlayer.Instance.AddBonusCreditsToAccount(1000, true);

                RemindInfo.color = Color.green;
                RemindInfo.text = "Success!";

                UploadRateInfo(isQuitActively, isLater, isNever);

                ExecuteTimer.ExecuteAfterSeconds(1, CloseRateAppPopupWindow);
            }
            else
            {
                // The callback reassigns the captured myTask, so the 10-second cancel below acts
                // on the newer task.
                t.Retry(userRateApp.SaveAsync, task2 => { myTask = task2; }, 1);
            }
        });

        // Cancels whichever task myTask points to 10 seconds after the first save started.
        ExecuteTimer.ExecuteAfterSeconds(10, () =>
        {
            myTask.SetCanceled();
        });
    }

    /// <summary>
    /// Every button and all five stars share ClickHandler, which tells them apart by comparing the
    /// sender with each field.
    /// </summary>
    private void RegisterListner()
    {
        UIEventListener.Get(OkBtn).onClick = ClickHandler;
        UIEventListener.Get(SubmitBtn).onClick = ClickHandler;
        UIEventListener.Get(RateItBtn).onClick = ClickHandler;
        UIEventListener.Get(ReminderLaterBtn).onClick = ClickHandler;
        UIEventListener.Get(NoThanksBtn).onClick = ClickHandler;
        UIEventListener.Get(CloseBtn).onClick = ClickHandler;

        UIEventListener.Get(Star1).onClick = ClickHandler;
        UIEventListener.Get(Star2).onClick = ClickHandler;
        UIEventListener.Get(Star3).onClick = ClickHandler;
        UIEventListener.Get(Star4).onClick = ClickHandler;
        UIEventListener.Get(Star5).onClick = ClickHandler;
    }
}
