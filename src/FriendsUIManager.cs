/*
 * Runs a three-level friends UI: a friend list, a detail panel with one friend's dynamic infos
 * (help requests and help received), and a help panel on top of that. Start resolves the child
 * widgets by name, moves the row templates out of their tables, wires the click handlers and
 * starts a coroutine that refreshes every friend's dynamic infos once a minute. Showing the list
 * builds one row per friend and per invitable friend, tracks checkbox picks in two selection
 * lists, and polls for pictures every second. Opening a friend installs callbacks on that UserInfo
 * so that new infos rebuild the rows. A panel on top lowers the sorting order of the panel beneath
 * it to 2 (3 when uncovered) and turns off that panel's colliders.
 */
using Facebook;
using Facebook.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendsUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static FriendsUIManager Instance;

    public GameObject FriendsPanelButton;
    public GameObject FriendsListUI;
    public GameObject DynamicInfosUI;
    public GameObject HelpFriendPanel;

    /// <summary>
    /// Friend whose detail panel is open. A name click in ShowFriendList sets it.
    /// ShowDynamicInfoPanel, ShowHelpFriendPanel, the single-friend help request and OnDestroy read
    /// it.
    /// </summary>
    private UserInfo mSelectedFriendInfo;
    /// <summary>
    /// Row data of the last dynamic-info action button clicked, set in
    /// OnDynamicInfoActionButtonClick.
    /// </summary>
    private DynamicInfo mSelectedDynamicInfo;
    /// <summary>
    /// Registered friends ticked in the list. ShowFriendsPanel replaces it with an empty list on
    /// every call, whether showing or hiding, so picks never carry over between openings.
    /// </summary>
    private List<UserInfo> mSelectedFriendInfos;
    /// <summary>
    /// Invitable friends ticked in the list, reset together with mSelectedFriendInfos.
    /// </summary>
    private List<FacebookUserInfo> mSelectedInvitableFriendInfos;

    #region FriendsListUI

    // Background_FriendsListUI
    private Transform mBackground_FriendsListUI;

    // SelectAllFriends
    private GameObject mSelectAllFriends;

    // CloseButton_FriendsListUI
    private GameObject mCloseButton_FriendsListUI;
    
    // SyncingMessage_FriendsListUI
    private GameObject mSyncingMessage_FriendsListUI;

    // ScrollView
    private GameObject mScrollView_FriendsListUI;

    // UITable
    private UITable mUITable_FriendsListUI;
    
    // NoFriendMessage
    private GameObject mNoFriendMessage;

    //FriendInfoTemplate
    private GameObject mFriendInfoTemplate;

    // MultiSelectMessage
    private GameObject mMultiSelectMessage;

    //SelectedFriendsAction
    private Transform mSelectedFriendsAction_FriendsListUI;

    //HelpMeEarn
    private GameObject mHelpMeEarn_FriendsListUI;

    //SendGift
    private GameObject mSendGift_FriendsListUI;

    //SendMessage
    private GameObject mSendMessage_FriendsListUI;

    #endregion

    #region DynamicInfosUI

    // Background_DynamicInfosUI
    private Transform mBackground_DynamicInfosUI;

    // CloseButton_DynamicInfosUI
    private GameObject mCloseButton_DynamicInfosUI;

    // SyncingMessage_DynamicInfosUI
    private GameObject mSyncingMessage_DynamicInfosUI;

    // ScrollView
    private GameObject mScrollView_DynamicInfosUI;

    // UITable
    private UITable mUITable_DynamicInfosUI;

    // FriendPicture
    private UISprite mFriendPicture_DynamicInfosUI;

    // FriendFullName
    private UILabel mFriendFullName_DynamicInfosUI;

    // DynamicInfoTemplate
    private GameObject mDynamicInfoTemplate;

    // NoDynamicInfoMessage
    private GameObject mNoDynamicInfoMessage;

    // Actions
    private Transform mActions_DynamicInfosUI;

    // HelpMeEarn
    private GameObject mHelpMeEarn_DynamicInfosUI;

    // SendGift
    private GameObject mSendGift_DynamicInfosUI;

    // SendMessage
    private GameObject mSendMessage_DynamicInfosUI;

    #endregion

    #region HelpFriendPanel

    /// <summary>
    /// Like the fields above, these are found by Init under HelpFriendPanel. The two action buttons
    /// are routed to ClickHandler and the close button to CloseButtonClickHandler by
    /// RegistListener.
    /// </summary>
    private GameObject mBuyForFriendButton;

    private GameObject mStrikeBackForFriendButton;

    private GameObject mCloseButton_HelpFriendPanel;

    private UILabel mHelpFriendTitle;

    #endregion

    /// <summary>
    /// Assigning in Awake makes Instance available to other components before any Start runs.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Caches every widget by its child name in the three panel hierarchies. If a child is renamed,
    /// FindChild returns null and the chained .gameObject or GetComponent throws here, so the names
    /// must match the scene objects. Every other method depends on these references, so this must
    /// run first.
    /// </summary>
    private void Init()
    {
        mScrollView_FriendsListUI = FriendsListUI.transform.FindChild("ScrollView").gameObject;
        mBackground_FriendsListUI = FriendsListUI.transform.FindChild("Background");
        mSelectAllFriends = mBackground_FriendsListUI.FindChild("selectAllFriends").gameObject;
        mCloseButton_FriendsListUI = mBackground_FriendsListUI.FindChild("closeButton").gameObject;
        mSyncingMessage_FriendsListUI = mBackground_FriendsListUI.FindChild("syncingMessage").gameObject;
        mUITable_FriendsListUI = FriendsListUI.transform.FindChild("ScrollView").FindChild("UITable").GetComponent<UITable>();
        mNoFriendMessage = mBackground_FriendsListUI.FindChild("noFriendMessage").gameObject;
        // The row template starts inside the table; Start moves it out before any rows are cloned
        // from it.
        mFriendInfoTemplate = mUITable_FriendsListUI.transform.FindChild("FriendInfoRow").gameObject;
        mMultiSelectMessage = mBackground_FriendsListUI.FindChild("multiSelectMessage").gameObject;
        mSelectedFriendsAction_FriendsListUI = mBackground_FriendsListUI.FindChild("SelectedFriendsAction");
        mHelpMeEarn_FriendsListUI = mSelectedFriendsAction_FriendsListUI.FindChild("HelpMeEarn").gameObject;
        mSendGift_FriendsListUI = mSelectedFriendsAction_FriendsListUI.FindChild("SendGift").gameObject;
        mSendMessage_FriendsListUI = mSelectedFriendsAction_FriendsListUI.FindChild("SendMessage").gameObject;

        mScrollView_DynamicInfosUI = DynamicInfosUI.transform.FindChild("ScrollView").gameObject;
        mBackground_DynamicInfosUI = DynamicInfosUI.transform.FindChild("Background");
        mCloseButton_DynamicInfosUI = mBackground_DynamicInfosUI.FindChild("closeButton").gameObject;
        mUITable_DynamicInfosUI = mScrollView_DynamicInfosUI.transform.FindChild("UITable").GetComponent<UITable>();
        mFriendPicture_DynamicInfosUI = mBackground_DynamicInfosUI.FindChild("friendImage").GetComponent<UISprite>();
        mFriendFullName_DynamicInfosUI = mBackground_DynamicInfosUI.FindChild("friendName").GetComponent<UILabel>();
        mDynamicInfoTemplate = mUITable_DynamicInfosUI.transform.FindChild("DynamicInfoRow").gameObject;
        mNoDynamicInfoMessage = mBackground_DynamicInfosUI.FindChild("noDynamicInfos").gameObject;
        mSyncingMessage_DynamicInfosUI = mBackground_DynamicInfosUI.FindChild("syncingMessage").gameObject;
        mActions_DynamicInfosUI = mBackground_DynamicInfosUI.FindChild("Actions");
        mHelpMeEarn_DynamicInfosUI = mActions_DynamicInfosUI.FindChild("HelpMeEarn").gameObject;
        mSendGift_DynamicInfosUI = mActions_DynamicInfosUI.FindChild("SendGift").gameObject;
        mSendMessage_DynamicInfosUI = mActions_DynamicInfosUI.FindChild("SendMessage").gameObject;

        mBuyForFriendButton = HelpFriendPanel.transform.FindChild("buyForFriend").gameObject;
        mStrikeBackForFriendButton = HelpFriendPanel.transform.FindChild("strikeBackForFriend").gameObject;
        mCloseButton_HelpFriendPanel = HelpFriendPanel.transform.FindChild("Background").FindChild("closeButton").gameObject;
        mHelpFriendTitle = HelpFriendPanel.transform.FindChild("helpFriendTitle").GetComponent<UILabel>();
    }

    // Use this for initialization
    void Start()
    {
        // Init runs first because every later step reads the cached references.
        Init();

        // Test only registers a callback on the logger's test button; nothing is posted here.
        Test();

        // Moving the templates out of the tables leaves the tables holding only cloned rows. The
        // Clear methods destroy every row they find under the tables, and Reposition lays out only
        // the real rows.
        mDynamicInfoTemplate.transform.parent = DynamicInfosUI.transform;
        mDynamicInfoTemplate.SetActive(false);
        mFriendInfoTemplate.transform.parent = FriendsListUI.transform;
        mFriendInfoTemplate.SetActive(false);

        // Needs the references cached by Init, so it must come after it.
        RegistListener();

        // A coroutine started by name can only be stopped by that name; stopping it first keeps a
        // single refresh loop running.
        StopCoroutine("UpdateDynamicInfos");
        StartCoroutine("UpdateDynamicInfos");
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The callback reads text from the logger console and, for each press, builds a dictionary of
    /// feed form fields from the access token, that text and every friend's UserID.
    /// </summary>
    private void Test()
    {
        Logger.SetOnTestButtonClickedCallback(() =>
        {
            string inviteText = Logger.GetConsoleInput();
            // The tags field joins the IDs with commas, so friends with IDs "11" and "22" give
            // "11,22".
            string[] friendIdList = FacebookUserProfile.FriendList.Select(f => f.UserID).ToArray();

            var formParams = new Dictionary<string, string>
            {
                { "access_token", FacebookUserProfile.AccessToken },
                { "message", inviteText },
                { "link", "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=zenteliofeed&fbid=YOUR_FACEBOOK_APP_ID" },
                { "place", "YOUR_FACEBOOK_PLACE_ID" },
                { "tags", string.Join(",", friendIdList) },
                { "name", "Please help me to earn chips by playing a mini game." },
                { "picture", "http://www.friendsmash.com/images/logo_large.jpg" },
                { "description", "KING BLING’S CASINO: While you spin, King Bling will try to tease you and play his tricks to throw you off. If he’s gone too far, you can strike back and steal a few coins in the process!" },
                { "caption", "Friends: join me to earn chips for each other - no limit!" },
                { "redirect", "false" }
            };
        });
    }

    /// <summary>
    /// Counts a call as failed when Error is non-empty or when the response text contains "error"
    /// anywhere; otherwise it logs the text as success.
    /// </summary>
    private void PostCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error) || result.Text.Contains("error"))
        {
            Logger.LogError("HttpMethod.POST failed, result: " + result.Text + "\nerror: " + result.Error);
        }
        else
        {
            Logger.LogVerbose("HttpMethod.POST success, text: " + result.Text);
        }
    }

    /// <summary>
    /// Turns clicks on the friend list on or off while a panel covers it. ShowDynamicInfoPanel
    /// passes !show. Only active rows are returned by GetComponentsInChildren, and each row's name
    /// and checkbox colliders are toggled.
    /// </summary>
    public void EnableFriendsPanel(bool enable)
    {
        mCloseButton_FriendsListUI.GetComponent<BoxCollider>().enabled = enable;
        mScrollView_FriendsListUI.GetComponent<BoxCollider>().enabled = enable;
        mSelectAllFriends.GetComponent<BoxCollider>().enabled = enable;
        mHelpMeEarn_FriendsListUI.GetComponent<BoxCollider>().enabled = enable;

        var friendInfoRows = mScrollView_FriendsListUI.transform.GetComponentsInChildren<FriendInfoRow>();
        if (friendInfoRows != null && friendInfoRows.Any())
        {
            foreach (var row in friendInfoRows)
            {
                row.FriendName.GetComponent<BoxCollider>().enabled = enable;
                row.SelectBox.GetComponent<BoxCollider>().enabled = enable;
            }
        }
    }

    /// <summary>
    /// Refreshes the friends' dynamic infos in the background. The first refresh happens a minute
    /// after Start because the wait comes first. Each GetDynamicInfosAsync call is started without
    /// waiting for it. Results reach the open detail panel only through the callbacks that
    /// ShowDynamicInfoPanel sets on the selected friend.
    /// </summary>
    private IEnumerator UpdateDynamicInfos()
    {
        while (true)
        {
            yield return new WaitForSeconds(60);

            // Refreshes are skipped, but the loop keeps running, while no FacebookUIHelper exists.
            if (FacebookUIHelper.Instance != null)
            {
                if (User.FriendUserInfoList.Any())
                {
                    foreach (var friendInfo in User.FriendUserInfoList)
                    {
                        friendInfo.GetDynamicInfosAsync();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the refresh loop and clears the callbacks on the selected friend. The UserInfo stays
    /// in User.FriendUserInfoList, and this clears its callbacks so it no longer calls into this
    /// destroyed component's widgets.
    /// </summary>
    public void OnDestroy()
    {
        this.StopAllCoroutines();

        if (mSelectedFriendInfo != null)
        {
            mSelectedFriendInfo.SetOnNewDynamicInfosGotCallback(null);
            mSelectedFriendInfo.SetOnNoDynamicInfoGotCallback(null);
        }
    }

    /// <summary>
    /// Opening it turns off the menus, checks connectivity and login, activates the list under a
    /// mask, then builds the rows or shows the syncing message. Closing it destroys the rows, stops
    /// picture polling and removes the mask. Both paths first clear the selections and hide the
    /// multi-select message.
    /// </summary>
    public void ShowFriendsPanel(bool show)
    {
        // If the button click is intercepted to switch to friend sence, the menu should be turned back on.
        if (UpMenu.Instance != null && DownMenu.Instance != null)
        {
            if (show)
            {
                // disable the menu
                MenuHelper.EnableMenu(false);
            }
            else
            {
                MenuHelper.EnableMenu(true);
            }
        }

        mSelectedFriendInfos = new List<UserInfo>();
        mSelectedInvitableFriendInfos = new List<FacebookUserInfo>();
        if (mMultiSelectMessage.activeSelf)
        {
            mMultiSelectMessage.SetActive(false);
        }

        if (show)
        {
            // The offline popup is informational only; execution continues to the login check and
            // the panel.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);
            }

            // When not logged in, a popup explains why. Its OK button closes the popup and starts
            // the login, and the method returns before the panel is activated, so the menus stay
            // disabled.
            if (!User.IsLogined)
            {
                Action pwCallback = () =>
                {
                    PopupWindowManager.Instance.ShowCloseButton(true);

                    Action okButtonCallback = () =>
                    {
                        PopupWindowManager.Instance.CloseNormalPopupWindow();
                        User.LoginFacebookAsync();
                    };
                    PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, okButtonCallback);
                };
                PopupWindowManager.Instance.ShowNormalPopupWindow("You have to be logged into Facebook to see a list of your friends", pwCallback, null);

                return;
            }

            FriendsListUI.SetActive(true);

            MaskManager.Instance.ShowMask(MaskManager.CommonTransparency);

            // One loaded list is enough; ShowFriendList adds rows from both lists, and an empty
            // one just adds none.
            if (FacebookUIHelper.Instance.IsFriendListGot || FacebookUserProfile.IsInvitableFriendListGot)
            {
                mScrollView_FriendsListUI.SetActive(true);
                mSyncingMessage_FriendsListUI.SetActive(false);

                ShowFriendList();
            }
            else
            {
                // ShowFriendList is public and returns early while the list UI is inactive, so it
                // can be called again once the lists arrive.
                mScrollView_FriendsListUI.SetActive(false);
                mSyncingMessage_FriendsListUI.SetActive(true);
            }
        }
        else
        {
            ClearFriendList();

            FriendsListUI.SetActive(false);

            // Stops the once-per-second picture polling that ShowFriendList started.
            CancelInvoke("UpdateUserPictures");

            MaskManager.Instance.HideMask();
        }
    }

    /// <summary>
    /// Mirror of EnableFriendsPanel for the detail panel. ShowHelpFriendPanel calls it with !show
    /// so the detail rows cannot be clicked under the help panel.
    /// </summary>
    public void EnableDynamicInfosPanel(bool enable)
    {
        mCloseButton_DynamicInfosUI.GetComponent<BoxCollider>().enabled = enable;
        mScrollView_DynamicInfosUI.GetComponent<BoxCollider>().enabled = enable;
        mHelpMeEarn_DynamicInfosUI.GetComponent<BoxCollider>().enabled = enable;

        var dynamicInfoRows = mScrollView_DynamicInfosUI.transform.GetComponentsInChildren<DynamicInfoRow>();
        if (dynamicInfoRows != null && dynamicInfoRows.Any())
        {
            foreach (var row in dynamicInfoRows)
            {
                row.ActionButton.GetComponent<BoxCollider>().enabled = enable;
            }
        }
    }

    /// <summary>
    /// Callbacks from the previously shown friend are cleared and the picture is reset to the
    /// placeholder before anything else. The list's sorting order drops to 2 while the detail panel
    /// is up and returns to 3 when it closes. On close, the info rows are destroyed. On open, the
    /// picture and name are filled in, callbacks are installed, and the rows are drawn now or after
    /// the first fetch.
    /// </summary>
    public void ShowDynamicInfoPanel(bool show)
    {
        EnableFriendsPanel(!show);

        // Clearing before registering means a friend selected earlier can no longer push infos
        // into this panel.
        mSelectedFriendInfo.SetOnNewDynamicInfosGotCallback(null);
        mSelectedFriendInfo.SetOnNoDynamicInfoGotCallback(null);

        mFriendPicture_DynamicInfosUI.spriteName = "FacebookAnonymousPic";

        mUITable_FriendsListUI.GetComponent<UIPanel>().sortingOrder = show ? 2 : 3;
        FriendsListUI.GetComponent<UIPanel>().sortingOrder = show ? 2 : 3;

        if (!show)
        {
            ClearFriendDynamicInfo();
        }

        DynamicInfosUI.SetActive(show);

        if (show && mSelectedFriendInfo != null)
        {
            // The friend picture replaces the sprite: the sprite is hidden and a UITexture with
            // the same width, height and depth is added once, then reused on later openings.
            if (mSelectedFriendInfo.GetFriendPicture() != null)
            {
                mFriendPicture_DynamicInfosUI.enabled = false;
                var tex = mFriendPicture_DynamicInfosUI.gameObject.GetComponent<UITexture>();
                if (tex == null)
                {
                    tex = mFriendPicture_DynamicInfosUI.gameObject.AddComponent<UITexture>();
                    tex.width = mFriendPicture_DynamicInfosUI.width;
                    tex.height = mFriendPicture_DynamicInfosUI.height;
                    tex.depth = mFriendPicture_DynamicInfosUI.depth;
                }
                mFriendPicture_DynamicInfosUI.spriteName = string.Empty;
                tex.mainTexture = mSelectedFriendInfo.GetFriendPicture();
            }

            mFriendFullName_DynamicInfosUI.text = mSelectedFriendInfo.UserFullName;

            // Fired when a fetch finds nothing: the syncing message gives way to the empty
            // message.
            mSelectedFriendInfo.SetOnNoDynamicInfoGotCallback(() =>
            {
                if (mSyncingMessage_DynamicInfosUI.activeSelf)
                {
                    mSyncingMessage_DynamicInfosUI.SetActive(false);
                }

                mNoDynamicInfoMessage.SetActive(true);
            });

            // A non-empty result rebuilds all rows. The rows are drawn from GetDynamicInfos on the
            // friend, not from the list passed in, and the old rows are destroyed first so entries
            // do not duplicate.
            mSelectedFriendInfo.SetOnNewDynamicInfosGotCallback(dynamicInfoList =>
            {
                if (dynamicInfoList != null && dynamicInfoList.Any())
                {
                    if (mSyncingMessage_DynamicInfosUI.activeSelf)
                    {
                        mSyncingMessage_DynamicInfosUI.SetActive(false);
                    }

                    ClearFriendDynamicInfo();

                    ShowFriendDynamicInfos(mSelectedFriendInfo);
                }
            });

            // While the friend's first fetch is still running, only the syncing message shows and
            // the callbacks above draw the rows later. Otherwise the infos already held are drawn
            // at once.
            if (mSelectedFriendInfo.GetIsGettingFirstDynamicInfo())
            {
                if (!mSyncingMessage_DynamicInfosUI.activeSelf)
                {
                    mSyncingMessage_DynamicInfosUI.SetActive(true);
                }
            }
            else
            {
                if (mSyncingMessage_DynamicInfosUI.activeSelf)
                {
                    mSyncingMessage_DynamicInfosUI.SetActive(false);
                }

                ShowFriendDynamicInfos(mSelectedFriendInfo);
            }
        }
    }

    /// <summary>
    /// Opens or closes the help panel over the detail panel. The detail panel's colliders are
    /// toggled off while it is open, and its sorting order drops to 2 (3 again on close). For "Ann
    /// Lee" the title reads "Friend Name: Ann Lee".
    /// </summary>
    public void ShowHelpFriendPanel(bool show)
    {
        EnableDynamicInfosPanel(!show);
        HelpFriendPanel.SetActive(show);

        if (show && mSelectedFriendInfo != null)
        {
            mHelpFriendTitle.text = "Friend Name: " + mSelectedFriendInfo.UserFullName;
        }

        mUITable_DynamicInfosUI.transform.GetComponent<UIPanel>().sortingOrder = show ? 2 : 3;
        DynamicInfosUI.GetComponent<UIPanel>().sortingOrder = show ? 2 : 3;
    }

    /// <summary>
    /// Rebuilds every list row from scratch: registered friends first, then invitable ones, each
    /// cloned from the template. Only registered rows get a name click that opens the detail panel.
    /// Both kinds get a checkbox that updates the matching selection list. Picture polling is
    /// restarted afterwards.
    /// </summary>
    public void ShowFriendList()
    {
        if (!FriendsListUI.activeSelf)
        {
            return;
        }

        ClearFriendList();

        // With both lists empty, only the no-friend message shows and no polling starts.
        if (!User.FriendUserInfoList.Any() && !FacebookUserProfile.InvitableFriendList.Any())
        {
            mNoFriendMessage.SetActive(true);

            return;
        }

        mNoFriendMessage.SetActive(false);

        if (User.FriendUserInfoList.Any())
        {
            foreach (var friendInfo in User.FriendUserInfoList)
            {
                var friendInfoRow = Instantiate(mFriendInfoTemplate).GetComponent<FriendInfoRow>();
                if (friendInfoRow != null)
                {
                    friendInfoRow.gameObject.transform.parent = mUITable_FriendsListUI.transform;
                    // Reparenting keeps the world scale, so the local scale is reset to 1 to match
                    // the table.
                    friendInfoRow.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    friendInfoRow.FriendName.text = friendInfo.UserFullName;
                    friendInfoRow.FriendInfo = friendInfo;

                    // The lambda captures the row and reads its FriendInfo at click time, then
                    // opens the detail panel for that friend.
                    UIEventListener.Get(friendInfoRow.FriendName.gameObject).onClick = (go) =>
                    {
                        GAEventHelper.CreateGAEvent("FriendsPanel_Shown:ViewFriend", false);

                        mSelectedFriendInfo = friendInfoRow.FriendInfo;
                        ShowDynamicInfoPanel(true);
                    };

                    // The checkbox sprite holds the state. If the box shows
                    // "Settings_Checkbox_Null" (unchecked), the click selects it; otherwise it
                    // deselects. The Contains checks keep the selection list free of duplicates.
                    UIEventListener.Get(friendInfoRow.SelectBox).onClick = go =>
                    {
                        var s = friendInfoRow.SelectBox.GetComponent<UISprite>();
                        var isSelected = s.spriteName.Equals("Settings_Checkbox_Null");

                        friendInfoRow.SelectItem(isSelected);

                        if (isSelected && !mSelectedFriendInfos.Contains(friendInfoRow.FriendInfo))
                        {
                            mSelectedFriendInfos.Add(friendInfoRow.FriendInfo);
                        }
                        else if (!isSelected && mSelectedFriendInfos.Contains(friendInfoRow.FriendInfo))
                        {
                            mSelectedFriendInfos.Remove(friendInfoRow.FriendInfo);
                        }

                        // A single tick can complete or break "select all", and it can change
                        // whether both kinds of friend are selected.
                        CheckIsAllFriendsSelected();
                        CheckIfMultiFriendsSelected();
                    };

                    friendInfoRow.gameObject.SetActive(true);
                }
            }
        }

        if (FacebookUserProfile.InvitableFriendList.Any())
        {
            foreach (var invitableFriendInfo in FacebookUserProfile.InvitableFriendList)
            {
                var friendInfoRow = Instantiate(mFriendInfoTemplate).GetComponent<FriendInfoRow>();
                if (friendInfoRow != null)
                {
                    friendInfoRow.gameObject.transform.parent = mUITable_FriendsListUI.transform;
                    friendInfoRow.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    friendInfoRow.FriendName.text = invitableFriendInfo.UserFullName;
                    // Invitable rows carry InvitableFriendInfo instead of FriendInfo, and
                    // UpdateUserPictures uses this flag to choose the picture source.
                    friendInfoRow.IsInvitableFriend = true;
                    friendInfoRow.InvitableFriendInfo = invitableFriendInfo;

                    UIEventListener.Get(friendInfoRow.SelectBox).onClick = go =>
                    {
                        var s = friendInfoRow.SelectBox.GetComponent<UISprite>();
                        var isSelected = s.spriteName.Equals("Settings_Checkbox_Null");

                        friendInfoRow.SelectItem(isSelected);

                        if (isSelected && !mSelectedInvitableFriendInfos.Contains(friendInfoRow.InvitableFriendInfo))
                        {
                            mSelectedInvitableFriendInfos.Add(friendInfoRow.InvitableFriendInfo);
                        }
                        else if (!isSelected && mSelectedInvitableFriendInfos.Contains(friendInfoRow.InvitableFriendInfo))
                        {
                            mSelectedInvitableFriendInfos.Remove(friendInfoRow.InvitableFriendInfo);
                        }

                        CheckIsAllFriendsSelected();
                        CheckIfMultiFriendsSelected();
                    };

                    friendInfoRow.gameObject.SetActive(true);
                }
            }
        }

        // Lays out all the new rows in one pass after they are added.
        mUITable_FriendsListUI.Reposition();

        // Cancelling first prevents stacked invokes when the list is rebuilt; polling starts at
        // once and repeats every second.
        CancelInvoke("UpdateUserPictures");
        InvokeRepeating("UpdateUserPictures", 0.0f, 1f);
    }

    /// <summary>
    /// Adds one row per dynamic info of the friend, or shows the empty message. Callers destroy the
    /// old rows first. Rows marked Done get a disabled button tinted with its disabled color. The
    /// label is "Help" for a request and "Accept" for help received; other types keep the
    /// template's label.
    /// </summary>
    private void ShowFriendDynamicInfos(UserInfo userInfo)
    {
        if (userInfo.GetDynamicInfos().Any())
        {
            mNoDynamicInfoMessage.SetActive(false);

            foreach (var dynamicInfo in userInfo.GetDynamicInfos())
            {
                var dynamicInfoRow = Instantiate(mDynamicInfoTemplate).GetComponent<DynamicInfoRow>();
                if (dynamicInfoRow != null)
                {
                    dynamicInfoRow.gameObject.transform.parent = mUITable_DynamicInfosUI.transform;
                    dynamicInfoRow.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    dynamicInfoRow.Info.text = dynamicInfo.Info;
                    dynamicInfoRow.UpdateTime.text = dynamicInfo.InfoUpdateTime;
                    dynamicInfoRow.DynamicInfo = dynamicInfo;
                    dynamicInfoRow.ActionButton.GetComponent<BoxCollider>().enabled = !dynamicInfo.Done;
                    if (dynamicInfo.Done)
                    {
                        dynamicInfoRow.ActionButton.GetComponent<UISprite>().color = dynamicInfoRow.ActionButton.GetComponent<UIButtonColor>().disabledColor;
                    }

                    // A single shared handler serves every row; it finds its row from the clicked
                    // button.
                    UIEventListener.Get(dynamicInfoRow.ActionButton).onClick = OnDynamicInfoActionButtonClick;

                    switch (dynamicInfoRow.DynamicInfo.Type)
                    {
                        case DynamicInfoType.HelpMeEarn:
                            dynamicInfoRow.ActionLabel.text = "Help";
                            break;
                        case DynamicInfoType.HelpedMeEarn:
                            dynamicInfoRow.ActionLabel.text = "Accept";
                            break;
                        default:
                            break;
                    }

                    dynamicInfoRow.gameObject.SetActive(true);
                }
            }

            mUITable_DynamicInfosUI.Reposition();
        }
        else
        {
            mNoDynamicInfoMessage.SetActive(true);
        }
    }

    /// <summary>
    /// The button must sit exactly two levels below the DynamicInfoRow object; if not, the click is
    /// ignored. A help request loads the strike-back scene. Received help pays CreditsForFriend
    /// into the account, marks the info done, saves it and disables the button. Zero or negative
    /// credits log an error and leave the row clickable.
    /// </summary>
    private void OnDynamicInfoActionButtonClick(GameObject gameObj)
    {
        var dynamicInfoRow = gameObj.transform.parent.parent.GetComponent<DynamicInfoRow>();
        if (dynamicInfoRow == null)
        {
            return;
        }

        mSelectedDynamicInfo = dynamicInfoRow.DynamicInfo;

        switch (dynamicInfoRow.DynamicInfo.Type)
        {
            case DynamicInfoType.HelpMeEarn:
                GAEventHelper.CreateGAEvent("FriendsPanel_ViewFriend:HelpFriend", false);

                // HelpMeList is rebuilt from all friends' pending help requests, not just this
                // row's. With two friends holding 1 and 2 undone HelpMeEarn infos, it ends with 3
                // entries.
                User.HelpMeList.Clear();

                foreach (var friendUser in User.FriendUserInfoList)
                {
                    User.HelpMeList.AddRange(friendUser.GetDynamicInfos().Where(info => !info.Done && info.Type == DynamicInfoType.HelpMeEarn));
                }

                SceneManager.LoadScene(new Scene("StrikeBackKing"));
                break;
            case DynamicInfoType.HelpedMeEarn:
                GAEventHelper.CreateGAEvent("FriendsPanel_ViewFriend:Take", false);
                if (dynamicInfoRow.DynamicInfo.CreditsForFriend > 0)
                {
                    GamePlayer.Instance.AddBonusCreditsToAccount(dynamicInfoRow.DynamicInfo.CreditsForFriend, true);
                    dynamicInfoRow.DynamicInfo.Done = true;
                    dynamicInfoRow.DynamicInfo.SaveAsync();

                    gameObj.GetComponent<BoxCollider>().enabled = false;
                    gameObj.GetComponent<UISprite>().color = gameObj.GetComponent<UIButtonColor>().disabledColor;
                }
                else
                {
                    Logger.LogError("CreditsForFriend should NOT be 0 in OnDynamicInfoActionButtonClick");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// DestroyImmediate removes the rows within this frame, so a rebuild that follows at once does
    /// not still find them under the table or lay them out in Reposition.
    /// </summary>
    private void ClearFriendDynamicInfo()
    {
        var dynamicInfoRows = mUITable_DynamicInfosUI.transform.GetComponentsInChildren<DynamicInfoRow>();
        if (dynamicInfoRows != null && dynamicInfoRows.Any())
        {
            foreach (var dynamicInfoRow in dynamicInfoRows)
            {
                DestroyImmediate(dynamicInfoRow.gameObject, true);
            }
        }
    }

    /// <summary>
    /// Once a UITexture holds a texture, the method returns, so the per-second polling does no
    /// further work for that row. A null image leaves the placeholder sprite and is retried on the
    /// next tick. The first image hides the sprite and adds a UITexture sized and layered like it.
    /// </summary>
    private void UpdateUserPicture(UISprite friendSprite, Texture2D image)
    {
        var tex = friendSprite.gameObject.GetComponent<UITexture>();
        if (tex != null && tex.mainTexture != null)
        {
            return;
        }

        if (image != null)
        {
            if (tex == null)
            {
                friendSprite.enabled = false;
                tex = friendSprite.gameObject.AddComponent<UITexture>();
                tex.width = friendSprite.width;
                tex.height = friendSprite.height;
                tex.depth = friendSprite.depth;
            }
            friendSprite.spriteName = string.Empty;
            tex.mainTexture = image;
        }
    }

    /// <summary>
    /// Runs every second through InvokeRepeating from ShowFriendList. Invitable rows look up their
    /// entry by UserID in the current FacebookUserProfile.InvitableFriendList on every tick and use
    /// its Picture. Registered rows ask their UserInfo for the picture.
    /// </summary>
    private void UpdateUserPictures()
    {
        var friendInfoRows = mUITable_FriendsListUI.transform.GetComponentsInChildren<FriendInfoRow>();
        if (friendInfoRows != null && friendInfoRows.Any())
        {
            foreach (var friendRow in friendInfoRows)
            {
                Texture2D image = null;
                if (friendRow.IsInvitableFriend)
                {
                    var invitableFriendInfo = FacebookUserProfile.InvitableFriendList.FirstOrDefault(f => f.UserID.Equals(friendRow.InvitableFriendInfo.UserID));
                    if (invitableFriendInfo != null && invitableFriendInfo.Picture != null)
                    {
                        image = invitableFriendInfo.Picture;
                    }
                }
                else
                {
                    image = friendRow.FriendInfo.GetFriendPicture();
                }

                UpdateUserPicture(friendRow.FriendImage, image);
            }
        }
    }

    /// <summary>
    /// Destroys the rows right away for the same reason as ClearFriendDynamicInfo; ShowFriendList
    /// rebuilds right after calling it.
    /// </summary>
    private void ClearFriendList()
    {
        var friendInfoRows = mUITable_FriendsListUI.transform.GetComponentsInChildren<FriendInfoRow>();
        if (friendInfoRows != null && friendInfoRows.Any())
        {
            var gameObjs = friendInfoRows.Select(info => info.gameObject);
            foreach (var gameObj in gameObjs)
            {
                DestroyImmediate(gameObj, true);
            }
        }
    }

    public void OnPayForFriendResult(int boughtCredits)
    {
    }

    /// <summary>
    /// Three handlers dispatch on which object was clicked. Assigning onClick replaces any delegate
    /// already on that listener instead of adding another.
    /// </summary>
    private void RegistListener()
    {
        UIEventListener.Get(mCloseButton_FriendsListUI).onClick = CloseButtonClickHandler;
        UIEventListener.Get(mCloseButton_DynamicInfosUI).onClick = CloseButtonClickHandler;
        UIEventListener.Get(mCloseButton_HelpFriendPanel).onClick = CloseButtonClickHandler;

        UIEventListener.Get(FriendsPanelButton).onClick = ClickHandler;
        UIEventListener.Get(mBuyForFriendButton).onClick = ClickHandler;
        UIEventListener.Get(mStrikeBackForFriendButton).onClick = ClickHandler;
        UIEventListener.Get(mSelectAllFriends).onClick = ClickHandler;

        UIEventListener.Get(mHelpMeEarn_FriendsListUI).onClick = FriendActionClickHandler;
        UIEventListener.Get(mHelpMeEarn_DynamicInfosUI).onClick = FriendActionClickHandler;
    }

    /// <summary>
    /// Turns the callback-based Graph API call into a task. It completes with a comma-separated ID
    /// string, for example data entries with ids "a" and "b" give "a,b". It completes with null on
    /// an error, empty text, text that does not deserialize to a dictionary, or a missing
    /// "taggable_friends" key.
    /// </summary>
    private MyTask<string> GetTaggableFriendIds()
    {
        Logger.Log("Start to get taggable friend IDs.");

        var getTask = new MyTaskCompletionSource<string>();

        FacebookHelper.API("/me?fields=taggable_friends.fields(id)", HttpMethod.GET, null, result =>
        {
            if (!string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.Text))
            {
                getTask.SetResult(null);
                Logger.LogError("GetTaggableFriendIds failed, error: " + result.Error);
            }
            else
            {
                Logger.LogVerbose("Successfully to call /me?fields=taggable_friends.fields(id)");
                var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
                if (dict != null)
                {
                    object obj;
                    if (dict.TryGetValue("taggable_friends", out obj))
                    {
                        var friendsData = ((Dictionary<string, object>)obj)["data"] as List<object>;
                        var friendIds = string.Join(",", friendsData.Select(fd => ((Dictionary<string, object>)fd)["id"].ToString()).ToArray());
                        Logger.LogVerbose("Get facebook friend IDs: " + friendIds);
                        getTask.SetResult(friendIds);
                    }
                    else
                    {
                        getTask.SetResult(null);
                    }
                }
                else
                {
                    getTask.SetResult(null);
                    Logger.LogError("Failed to deserialize from result.Text");
                }
            }
        });

        return getTask.Task;
    }

    /// <summary>
    /// Posts one feed story for the multi-friend help request. Only after the callback reports
    /// success, it creates a HelpMeEarn dynamic info addressed to each selected registered friend,
    /// skipping null entries. Invitable friends get no dynamic info here. The link carries the
    /// player's own profile ID.
    /// </summary>
    private void PostToFriends()
    {
        Action<bool> callback = result =>
        {
            if (result)
            {
                if (mSelectedFriendInfos.Any())
                {
                    foreach (var friendInfo in mSelectedFriendInfos)
                    {
                        if (friendInfo == null)
                        {
                            Logger.LogWarning("friendInfo should NOT be null in PostToFriends");
                            continue;
                        }

                        var dynamicInfo = new DynamicInfo(DynamicInfoType.HelpMeEarn) { To = friendInfo.FacebookID, Info = "Hi, my friend, I need your help to strike back at the king, meanwhile, you will earn money for me, thanks!" };
                        DynamicInfo.CreateDynamicInfo(dynamicInfo);
                    }
                }
            }
        };

        FacebookUIHelper.Instance.FeedAsync(false, FeedType.MultipleHelpMeEarn, string.Empty, "SHARE", null, null, callback, 0, string.Empty,
            "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=zenteliofeed&fbid=" + FacebookUserProfile.ID,
            "Please help me to earn chips by playing a mini game.",
            "Friends: join me to earn chips for each other - no limit!",
            "KING BLING’S CASINO: While you spin, King Bling will try to tease you and play his tricks to throw you off. If he’s gone too far, you can strike back and steal a few coins in the process!",
            "https://www.game-studio.example/facebook/postpicture/1200x630/CatchtheKing.png",
            string.Empty, string.Empty, string.Empty, string.Empty, null);
    }

    /// <summary>
    /// Sends a help request from the list or from the detail panel. From the list, selected
    /// invitable friends are invited first and the feed post follows once the invite task
    /// completes. With only registered friends, the post goes out directly; with nothing selected,
    /// nothing is sent. From the detail panel, a feed story targets the open friend, and success
    /// creates one dynamic info for that friend.
    /// </summary>
    private void FriendActionClickHandler(GameObject gameObj)
    {
        if (gameObj == mHelpMeEarn_FriendsListUI)
        {
            GAEventHelper.CreateGAEvent("FriendsPanel_Shown:HelpMeEarn", false);
            if (mSelectedInvitableFriendInfos.Any())
            {
                // The continuation ignores the invite result, so PostToFriends runs whether or not
                // the invite succeeded.
                FacebookUIHelper.Instance.InviteFriends(mSelectedInvitableFriendInfos, "You earn chips every time your friend(s) strikes back at the King!")
                    .ContinueWith(new MyTask<bool>.Continuation(t => { PostToFriends(); }));
            }
            else if (mSelectedFriendInfos.Any())
            {
                PostToFriends();
            }
        }
        else if (gameObj == mHelpMeEarn_DynamicInfosUI)
        {
            GAEventHelper.CreateGAEvent("FriendsPanel_ViewFriend:HelpMeEarn", false);

            Action<bool> callback = result =>
            {
                if (result)
                {
                    var dynamicInfo = new DynamicInfo(DynamicInfoType.HelpMeEarn)
                    {
                        To = mSelectedFriendInfo.FacebookID,
                        Info = "Hi, my friend, I need your help to strike back at the king, meanwhile, you will earn money for me, thanks!"
                    };

                    DynamicInfo.CreateDynamicInfo(dynamicInfo);
                }
            };

            FacebookUIHelper.Instance.FeedAsync(false, FeedType.HelpMeEarn, string.Empty, "SHARE", null, null, callback, 0, mSelectedFriendInfo.FacebookID,
                "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=zenteliofeed&fbid=YOUR_FACEBOOK_APP_ID",
                "Please help me to earn chips by playing a mini game.",
                "Friends: join me to earn chips for each other - no limit!",
                "KING BLING’S CASINO: While you spin, King Bling will try to tease you and play his tricks to throw you off. If he’s gone too far, you can strike back and steal a few coins in the process!",
                "https://www.game-studio.example/facebook/postpicture/1200x630/slots.png",
                string.Empty, string.Empty, string.Empty, string.Empty, null);
        }
    }

    /// <summary>
    /// The panel button turns off its own collider so the panel cannot be opened twice; only the
    /// list's close button turns it back on. The buy button opens the pay window and the shop.
    /// Select-all toggles its own sprite first, then applies that state to every active row and
    /// both selection lists.
    /// </summary>
    private void ClickHandler(GameObject gameObj)
    {
        if (gameObj == FriendsPanelButton)
        {
            GAEventHelper.CreateGAEvent("FriendsPanel_Shown", false);
            FriendsPanelButton.GetComponent<BoxCollider>().enabled = false;
            ShowFriendsPanel(true);
        }
        else if (gameObj == mBuyForFriendButton)
        {
            DownMenu.Instance.ShowPayWindow();
            payTable.Instance.showShop(true);
        }
        else if (gameObj == mSelectAllFriends)
        {
            UISprite s = mSelectAllFriends.GetComponent<UISprite>();
            var isSelected = s.spriteName.Equals("Settings_Checkbox_Null");
            s.spriteName = isSelected ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";

            var friendInfoRows = mScrollView_FriendsListUI.transform.GetComponentsInChildren<FriendInfoRow>();
            if (friendInfoRows != null && friendInfoRows.Any())
            {
                foreach (var row in friendInfoRows)
                {
                    row.SelectItem(isSelected);
                    // Unchecking removes each row's info from both lists; removing a null or
                    // missing item is harmless, so the row's kind does not matter.
                    if (!isSelected)
                    {
                        mSelectedFriendInfos.Remove(row.FriendInfo);
                        mSelectedInvitableFriendInfos.Remove(row.InvitableFriendInfo);
                        continue;
                    }
                    if (row.FriendInfo != null && !mSelectedFriendInfos.Contains(row.FriendInfo))
                    {
                        mSelectedFriendInfos.Add(row.FriendInfo);
                    }
                    if (row.InvitableFriendInfo != null && !mSelectedInvitableFriendInfos.Contains(row.InvitableFriendInfo))
                    {
                        mSelectedInvitableFriendInfos.Add(row.InvitableFriendInfo);
                    }
                }
            }

            // The select-all box was already set above, so only the multi-select message needs
            // updating.
            CheckIfMultiFriendsSelected();
        }
    }

    /// <summary>
    /// The message shows only when registered and invitable friends are both selected. One of each
    /// shows it; three registered friends alone hide it.
    /// </summary>
    private void CheckIfMultiFriendsSelected()
    {
        var showButton = mSelectedFriendInfos.Any() && mSelectedInvitableFriendInfos.Any();

        mMultiSelectMessage.SetActive(showButton);
    }

    /// <summary>
    /// Closes the detail, list and help panels in that order, then hides the mask.
    /// </summary>
    private void HideAllFriendsUIPanel()
    {
        ShowDynamicInfoPanel(false);
        ShowFriendsPanel(false);
        ShowHelpFriendPanel(false);

        MaskManager.Instance.HideMask();
    }

    /// <summary>
    /// Only closing the list re-enables the friends panel button; closing an upper panel restores
    /// the one beneath it through its Show method.
    /// </summary>
    private void CloseButtonClickHandler(GameObject gameObj)
    {
        if (gameObj == mCloseButton_FriendsListUI)
        {
            ShowFriendsPanel(false);
            FriendsPanelButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (gameObj == mCloseButton_DynamicInfosUI)
        {
            ShowDynamicInfoPanel(false);
        }
        else if (gameObj == mCloseButton_HelpFriendPanel)
        {
            ShowHelpFriendPanel(false);
        }
    }

    /// <summary>
    /// Checks the select-all box only if every active row is selected, and unchecks it otherwise.
    /// With no rows, the box is left as it is.
    /// </summary>
    private void CheckIsAllFriendsSelected()
    {
        var friendInfoRows = mScrollView_FriendsListUI.transform.GetComponentsInChildren<FriendInfoRow>();
        if (friendInfoRows != null && friendInfoRows.Any())
        {
            var isAllFriendsSelected = friendInfoRows.All(child => child.IsSelected);
            mSelectAllFriends.GetComponent<UISprite>().spriteName = isAllFriendsSelected ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
        }
    }
}
