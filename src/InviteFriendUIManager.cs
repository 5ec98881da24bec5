/*
 * Shows a panel listing the player's invitable Facebook friends, lets them pick up to 25, and
 * sends invites with gifts to the picked ones. Opening checks network and Facebook login, then
 * builds the rows from a template once the friend list is available, either at once or through a
 * callback on FacebookUserProfile. Rows are built by a coroutine in batches per frame, while each
 * friend id's selection lives in mSelectList. A search field filters rows by name, and closing
 * stops the build, destroys every row and clears all selection state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class InviteFriendUIManager : MonoBehaviour
{
    public enum InviteFriendWindow
    {
        Showing,
        Closed
    }
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other code reaches.
    /// </summary>
    public static InviteFriendUIManager Instance;

    private InviteFriendManager mInviteFriendManager;

    [SerializeField]
    private GameObject mPanel;
    [SerializeField]
    private GameObject mSendGiftButton;
    [SerializeField]
    private UILabel mCaption;
    [SerializeField]
    private UILabel mFriendSelectedLabel;
    [SerializeField]
    private GameObject mCloseBtn;
    [SerializeField]
    private GameObject mFriendItemTemplate;
    [SerializeField]
    private UITable mUITable;
    [SerializeField]
    private GameObject mWaitProgress;
    [SerializeField]
    private UIInput mSearch;
    [SerializeField]
    private UIProgressBar mVerticalScrollBar;
    [SerializeField]
    private GameObject mMask;
    public System.Action OnInviteFriendPanelClosed;
    private Dictionary<string, bool> mSelectList = new Dictionary<string, bool>();
    /// <summary>
    /// Batch size for row creation; the first frame builds 21 rows (indexes 0 through 20), then
    /// each further frame builds 20.
    /// </summary>
    private int mMaxDisplayTableItemCountInOneTime = 20;
    public InviteFriendWindow mInviteFriendWindowState = InviteFriendWindow.Closed;

    /// <summary>
    /// Creates the invite manager before Start and before any click can reach
    /// OnSendGiftButtonClicked.
    /// </summary>
    void Awake()
    {
        Instance = this;
        mInviteFriendManager = new InviteFriendManager();
    }

    // Use this for initialization
    void Start()
    {
        RegistListner();

        // The template is moved under the panel rather than the table, so it is never counted as a
        // row and is not destroyed by CloseInviteFriendPanel.
        mFriendItemTemplate.transform.parent = mPanel.transform;
        mFriendItemTemplate.SetActive(false);
    }

    /// <summary>
    /// When offline, the callback runs before the offline popup. When not logged in, only the
    /// "Later" button runs it and "Log In" does not. When the panel is already open, it is not run
    /// at all. Otherwise, it runs just before the panel appears.
    /// </summary>
    public void ShowInviteFriendPanel(System.Action OnEarnWinClosed = null)
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (OnEarnWinClosed != null)
            {
                OnEarnWinClosed();
            }
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
            return;
        }

        if (!FacebookHelper.IsFacebookLogined)
        {
            PopupWindowManager.Instance.ShowNormalPopupWindow("To earn chips you must be logged in with facebook.", () =>
                   {
                       PopupWindowManager.Instance.ShowRightButton("Later", PopupWindowManager.ButtonColor.Red, () =>
                       {
                           if (OnEarnWinClosed != null)
                           {
                               OnEarnWinClosed();
                           }

                           PopupWindowManager.Instance.CloseNormalPopupWindow();
                       });

                       PopupWindowManager.Instance.ShowMiddleButton("Log In", PopupWindowManager.ButtonColor.Blue, () =>
                       {
                           PopupWindowManager.Instance.CloseNormalPopupWindow();
                           User.LoginFacebookAsync();
                       });
                   }, null, null, NGUIText.Alignment.Left, false);
            return;
        }
        if (mPanel.activeSelf)
        {
            return;
        }
        if (OnEarnWinClosed != null)
        {
            OnEarnWinClosed();
        }
        mPanel.SetActive(true);
        mVerticalScrollBar.gameObject.SetActive(false);
        mWaitProgress.SetActive(true);
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        mMask.SetActive(true);

        mFriendSelectedLabel.text = string.Empty;
        // The search field stays unclickable until the row-building coroutine starts and
        // re-enables it.
        mSearch.GetComponent<BoxCollider>().enabled = false;
        mSearch.value = string.Empty;

        System.Action<List<FacebookUserInfo>> OnInvitableFriendListGot = (List<FacebookUserInfo> invitableFriendList) =>
        {
            // Started by name so that StopCoroutine with the same string in CloseInviteFriendPanel
            // can stop it, which Unity allows only for coroutines started by name.
            StartCoroutine("InstantiateFriendsTableItems", invitableFriendList);
        };

        // Assigning replaces any earlier handler, and CloseInviteFriendPanel sets it back to null
        // so a late list cannot fill a closed panel.
        if (!FacebookUserProfile.IsInvitableFriendListGot)
        {
            FacebookUserProfile.OnInvitableFriendListGot = OnInvitableFriendListGot;
        }
        else
        {
            OnInvitableFriendListGot(FacebookUserProfile.InvitableFriendList);
        }
        mInviteFriendWindowState = InviteFriendWindow.Showing;
    }

    IEnumerator InstantiateFriendsTableItems(List<FacebookUserInfo> invitableFriendList)
    {
        mSearch.GetComponent<BoxCollider>().enabled = true;

        int i = 0;
        while (i < invitableFriendList.Count)
        {
            // Every listed id starts unselected; a duplicate UserID gets two rows that share one
            // selection entry.
            mSelectList[invitableFriendList[i].UserID] = false;

            InstantiateFriendTableItem(invitableFriendList[i]);

            // With i = 20, the row at index 20 is built before yielding, and the next frame
            // resumes at 21.
            if (i != 0 && i % mMaxDisplayTableItemCountInOneTime == 0)
            {
                yield return null;
            }
            i++;
        }
        mUITable.Reposition();
        mWaitProgress.SetActive(false);
        yield return null;
        // Scrolling is enabled only when the table reports more than three children.
        var enableScrollBar = IsScrollBarNeedEnable();
        mVerticalScrollBar.gameObject.SetActive(true);
        mVerticalScrollBar.thumb.GetComponent<BoxCollider>().enabled = enableScrollBar;
        mVerticalScrollBar.GetComponent<BoxCollider>().enabled = enableScrollBar;
        mUITable.transform.parent.GetComponent<BoxCollider>().enabled = enableScrollBar;
    }

    /// <summary>
    /// Clones the template under the table; the template must contain children named selectBox,
    /// userPicture and userName, or FindChild returns null and the next access throws.
    /// </summary>
    void InstantiateFriendTableItem(FacebookUserInfo facebookUserInfo)
    {
        GameObject friendItem = Instantiate(mFriendItemTemplate);
        friendItem.transform.parent = mUITable.transform;
        friendItem.transform.localScale = new Vector3(1f, 1f, 1f);
        friendItem.SetActive(true);
        GameObject selectBox = friendItem.transform.FindChild("selectBox").gameObject;
        UITexture userPicture = friendItem.transform.FindChild("userPicture").GetComponent<UITexture>();
        UILabel userNameLabel = friendItem.transform.FindChild("userName").GetComponent<UILabel>();
        userNameLabel.text = facebookUserInfo.UserFullName;

        if (facebookUserInfo.Picture != null)
        {
            userPicture.mainTexture = facebookUserInfo.Picture;
        }
        else
        {
            // A picture that is not yet loaded is filled in later through this handler, which
            // replaces any handler already set on that friend info.
            facebookUserInfo.OnPictureGot = (Texture2D picture) =>
            {
                userPicture.mainTexture = picture;
            };
        }
        string facebookId = facebookUserInfo.UserID;
        UIEventListener.Get(selectBox).onClick = (GameObject go) =>
            {
                // Clicks only act on ids registered by the build coroutine; after close clears the
                // dictionary, a stray click does nothing.
                if (mSelectList.ContainsKey(facebookId))
                {
                    var select = !mSelectList[facebookId];
                    if (select)
                    {
                        // Deselecting is always allowed; selecting when 25 are already selected
                        // shows the popup and leaves the state unchanged, so a 26th click is
                        // refused.
                        if (mSelectList.Count(item => item.Value) >= 25)
                        {
                            PopupWindowManager.Instance.ShowNormalPopupWindow("You can invite no more than 25 friends each time.", () =>
                            {
                                PopupWindowManager.Instance.ShowCloseButton(true);
                            }, null, null, NGUIText.Alignment.Left, true);
                            return;
                        }
                    }
                    mSelectList[facebookId] = select;

                    selectBox.GetComponent<UISprite>().spriteName = select ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";

                    var selectCount = mSelectList.Count(s => s.Value);

                    // For example, three selections show "3 friends selected", and zero shows
                    // nothing.
                    mFriendSelectedLabel.text = selectCount > 0 ? selectCount + " friends selected" : string.Empty;

                }
            };

    }


    /// <summary>
    /// Clears the pending list callback and stops the build before destroying rows, so no new rows
    /// appear after teardown.
    /// </summary>
    void CloseInviteFriendPanel()
    {
        FacebookUserProfile.OnInvitableFriendListGot = null;
        StopCoroutine("InstantiateFriendsTableItems");
        int childCount = mUITable.transform.childCount;
        if (childCount > 0)
        {
            // Children are gathered first because DestroyImmediate removes each one at once, which
            // would shift the indexes of a loop over GetChild.
            List<GameObject> gameObjectToBeDestoryedList = new List<GameObject>();
            for (int i = 0; i < childCount; i++)
            {
                gameObjectToBeDestoryedList.Add(mUITable.transform.GetChild(i).gameObject);
            }
            foreach (GameObject go in gameObjectToBeDestoryedList)
            {
                DestroyImmediate(go, true);
            }
        }
        mSelectList.Clear();
        // Resets the scroll position to the top for the next opening.
        mVerticalScrollBar.value = 0;
        mPanel.SetActive(false);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        mMask.SetActive(false);
        mInviteFriendWindowState = InviteFriendWindow.Closed;
        if (OnInviteFriendPanelClosed != null)
        {
            OnInviteFriendPanelClosed();
        }
    }

    void RegistListner()
    {
        // Both buttons share ClickHandler, which tells them apart by the clicked GameObject.
        UIEventListener.Get(mSendGiftButton).onClick = ClickHandler;
        UIEventListener.Get(mCloseBtn).onClick = ClickHandler;

        mSearch.onChange.Add(new EventDelegate(() =>
        {
            int childCount = mUITable.transform.childCount;
            if (childCount > 0)
            {
                var input = mSearch.value.Trim();

                // The match is case-insensitive on the row's label text, and input trimmed to
                // empty shows every row again.
                if (!string.IsNullOrEmpty(input))
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        var child = mUITable.transform.GetChild(i);

                        var name = child.FindChild("userName").GetComponent<UILabel>().text;
                        var isContains = name.ToLower().Contains(input.ToLower());
                        child.gameObject.SetActive(isContains);
                    }
                }
                else
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        var child = mUITable.transform.GetChild(i);
                        child.gameObject.SetActive(true);
                    }
                }
                // After filtering, the table is re-laid out, the view returns to the top and the
                // scroll colliders are re-evaluated.
                mUITable.Reposition();
                mVerticalScrollBar.value = 0;
                var enableScrollBar = IsScrollBarNeedEnable();
                mVerticalScrollBar.thumb.GetComponent<BoxCollider>().enabled = enableScrollBar;
                mVerticalScrollBar.GetComponent<BoxCollider>().enabled = enableScrollBar;
                mUITable.transform.parent.GetComponent<BoxCollider>().enabled = enableScrollBar;
            }
        }));
    }

    bool IsScrollBarNeedEnable()
    {
        return mUITable.GetChildList().Count > 3;
    }

    void ClickHandler(GameObject go)
    {
        if (go == mSendGiftButton)
        {
            OnSendGiftButtonClicked();
        }
        else if (go == mCloseBtn)
        {
            CloseInviteFriendPanel();
        }
    }

    void OnSendGiftButtonClicked()
    {
        // Selection is read against FacebookUserProfile's current invitable list, so only friends
        // in that list with a true entry are invited; with none, nothing is sent or logged.
        var selectedList = FacebookUserProfile.InvitableFriendList.Where(f => mSelectList.ContainsKey(f.UserID) && mSelectList[f.UserID]).ToArray();
        if (!selectedList.Any())
            return;
        // The panel closes only when the invite reports success; on failure it stays open with the
        // selection kept.
        mInviteFriendManager.InviteNewFriendsWithGifts(selectedList, 500, (bool inviteResult) =>
        {
            if (inviteResult)
            {
                CloseInviteFriendPanel();
            }

        }).ContinueWith((t) =>
        {
        });

        // Logged as soon as the send is started, without waiting for its result. For example,
        // three friends with entry point "Levelup" give "Invite1_SendClicked:Count3:Levelup".
        GAEventHelper.CreateGAEvent(GAEvent.Social.Invite1_SendClicked, "Count" + selectedList.Count(), GAEventHelper.InviteEntryPoint_Type);
    }

}
