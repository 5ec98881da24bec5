/*
 * Keeps one persistent instance that drives Facebook sharing and friend invitations from game
 * screens. FeedAsync checks connectivity, makes sure the player is logged in, then posts through
 * FacebookHelper behind a waiting popup. When the post returns it logs the outcome, may grant
 * bonus credits, reports success and lets AfterPostProcessing tidy the screen. InviteFriends
 * filters the chosen friends, opens the invite request and completes its own task with the
 * outcome, recording a help-request entry per friend on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookUIHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake, so this keeps
    /// pointing at the surviving object.
    /// </summary>
    public static FacebookUIHelper Instance = null;
    public bool IsFriendListGot = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
    void Start()
    {
    }

    public void FeedAsync(bool showPopupWindow = true, FeedType feedType = FeedType.None,
        string popupMessage = "", string postButton = "SHARE",
        Action onOkButtonClicked = null, Action onPopupWindowClosed = null,
        Action<bool> onPostResult = null, int bonusCredits = 0,
        string toId = "", string link = "", string linkName = "",
        string linkCaption = "", string linkDescription = "", string picture = "",
        string mediaSource = "", string actionName = "", string actionLink = "",
        string reference = "", Dictionary<string, string[]> properties = null)
    {
        // With no network only the offline popup is shown: there is no login and no post, and
        // onPostResult is never called.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
            return;
        }
        // The caption and link given by the caller are replaced here, so those two arguments have
        // no effect on the post.
        linkCaption = "Play King Bling's Casino - Slots";
        link = string.Empty;
        // Stored statically so the analytics events raised in the later callbacks carry this feed
        // type.
        GAEventHelper.Post_Type = feedType.ToString();
        Action feedAction = () =>
        {
            Logger.Log("Start to ask to post to facebook wall");
            GAEventHelper.CreateGAEvent(GAEvent.FacebookPost.Post2_ShareClicked, GAEventHelper.Post_Type);

            if (PopupWindowManager.Instance != null)
            {
                PopupWindowManager.Instance.ShowWaitingPopupWindow();
            }

            // Runs once the asynchronous post completes; the waiting popup is closed first
            // whatever the result.
            FacebookHelper.FeedAsync(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties).ContinueWith(t =>
            {
                if (PopupWindowManager.Instance != null)
                {
                    PopupWindowManager.Instance.CloseWaitingPopupWindow();
                }

                if (t.Result == NetworkingEvent.FB_PostSuccess)
                {
                    GAEventHelper.CreateGAEvent(GAEvent.FacebookPost.Post3_FBPost, "Success", GAEventHelper.Post_Type);
                    // Zero means no reward; any other amount is added to the account only after a
                    // successful post.
                    if (bonusCredits != 0)
                    {
                        GamePlayer.Instance.AddBonusCreditsToAccount(bonusCredits, true);
                    }
                }
                else if (t.Result == NetworkingEvent.FB_PostCanceled)
                {
                    GAEventHelper.CreateGAEvent(GAEvent.FacebookPost.Post3_FBPost, "Cancel", GAEventHelper.Post_Type);
                }
                else if (t.Result == NetworkingEvent.FB_PostFailed)
                {
                    GAEventHelper.CreateGAEvent(GAEvent.FacebookPost.Post3_FBPost, "Failure", GAEventHelper.Post_Type);
                }
                // The callback gets true only for FB_PostSuccess; cancel, failure and any other
                // result give false.
                if (onPostResult != null)
                {
                    onPostResult(t.Result == NetworkingEvent.FB_PostSuccess);
                }
                // Runs for every result, so returning to the previous scene or stopping win
                // effects happens even after a canceled or failed post.
                AfterPostProcessing(feedType);
            });

            // Logged as soon as the request starts, before the continuation above has run.
            Logger.Log("End post to facebook wall");
        };

        if (FacebookHelper.IsFacebookLogined)
        {
            feedAction();
        }
        else
        {
            Logger.Log("Feed failed due to facebook not logged in yet.");
            // If login fails the feed is dropped: feedAction does not run and onPostResult is not
            // called.
            User.LoginFacebookAsync().ContinueWith(t =>
            {
                if (t.Result)
                {
                    feedAction();
                }
            });
        }
    }

    public MyTask<bool> InviteFriends(IEnumerable<FacebookUserInfo> invitableFriendInfos, string inviteMessage)
    {
        Logger.Log("InviteFriends(IEnumerable<FacebookUserInfo> invitableFriendInfos, string inviteMessage)");
        var inviteTask = new MyTaskCompletionSource<bool>();

        // Null entries are dropped first, so a list holding only nulls counts as empty.
        var selectedFriends = invitableFriendInfos.Where(info => info != null).ToArray();

        // With nobody to invite the task completes false at once and a popup with an OK button
        // tells the player.
        if (!selectedFriends.Any())
        {
            inviteTask.SetResult(false);
            Logger.LogWarning("mSelectedInvitableFriends is empty");
            PopupWindowManager.Instance.ShowNormalPopupWindow("Your have no friends to invite!", () =>
            {
                PopupWindowManager.Instance.ShowMiddleButton("OK");
            });
            return inviteTask.Task;
        }

        var toIds = selectedFriends.Select(info => info.UserID).ToArray();
        var invitableFriendNames = selectedFriends.Select(info => info.UserFullName);

        if (toIds.Any())
        {
            FacebookHelper.InviteFriendsAsync(inviteMessage, toIds, data: "Data", title:"Inviting friends who are new to this game").ContinueWith(t =>
            {
                if (t.Result == NetworkingEvent.FB_InviteFriendSuccess)
                {
                    inviteTask.SetResult(true);
                    Logger.LogVerbose("Invite friends successfully");

                    // Each invited friend gets a HelpMeEarn entry marked as a new-user invite;
                    // inviting three friends creates three entries.
                    foreach (var invitableFriendName in invitableFriendNames)
                    {
                        DynamicInfo.CreateDynamicInfo(new DynamicInfo(DynamicInfoType.HelpMeEarn) { To = invitableFriendName, Info = "Hi, my friend, I need your help to strike back at the king, meanwhile, you will earn money for me, thanks!", IsInviteNewUser = true });
                    }
                }
                else if (t.Result == NetworkingEvent.FB_InviteFriendCanceled)
                {
                    inviteTask.SetResult(false);
                    Logger.Log("User canceled invite.");
                }
                else
                {
                    inviteTask.SetResult(false);
                    Logger.LogVerbose("Invite friends failed");
                }
            });
        }
        return inviteTask.Task;
    }

    /// <summary>
    /// Daily bonus and help-earn shares return to the previous scene, the daily bonus one also
    /// clearing its game flag; big and huge win shares stop the win panel; free-spin shares stop
    /// the win text coroutine and clear the share popup flag; other types need nothing.
    /// </summary>
    void AfterPostProcessing(FeedType feedType)
    {
        switch (feedType)
        {
            case FeedType.DailyBonus:
                {
                    Global.isDaliyBonusGame = false;
                    SceneManager.LoadScene(SceneManager.PreviousScene);
                    break;
                }
            case FeedType.HelpedMeEarn:
                {
                    SceneManager.LoadScene(SceneManager.PreviousScene);
                    break;
                }
            case FeedType.HugeWin:
            case FeedType.BigWin:
                {
                    GameWinPanel.instance.Stop();
                    break;
                }
            case FeedType.FreeSpin:
                {
                    FreeSpinManager.Instance.StopCoroutine("showWinText");
                    FreeSpinManager.isFreeSpinSharePopUpVisible = false;
                    break;
                }
            default:
                break;
        }
    }
}
