/*
 * Manages one persistent set of NGUI popups and counts how many are stacked, so the menu and the
 * shared mask stay off until the last one closes. The Show methods either queue themselves in
 * mPopupActionList or set up the shared normal window or a separate panel. They then call
 * OnPopupWindowShown, which raises mPopupWindowLayerCount, records a type and runs the one-shot
 * shown callback. The Close methods hide a panel and call OnPopupWindowClose, which lowers the
 * count and runs the one-shot close callback; at zero it re-enables the menu and replays the first
 * queued action. Button clicks go through ClickHandler to the callbacks stored by
 * ShowMiddleButton, ShowRightButton and ShowCheckbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the layout adjustments it makes apply while a scene is being
/// edited.
/// </summary>
[ExecuteInEditMode]
public class PopupWindowManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static PopupWindowManager Instance;

    /// <summary>
    /// UI reference
    /// </summary>
    [SerializeField]
    private GameObject mConnectWithFacebook;
    [SerializeField]
    private GameObject mWaitingPopupWindow;
    [SerializeField]
    private UISprite Background;
    [SerializeField]
    private GameObject NormalPopupWindow;
    [SerializeField]
    private UILabel PopupMessage;
    [SerializeField]
    private UIButton CloseButton;
    [SerializeField]
    private GameObject WaitingAnimation;
    [SerializeField]
    private GameObject MiddleButton;
    [SerializeField]
    private GameObject RightButton;
    [SerializeField]
    private GameObject CheckBox;
    [SerializeField]
    private UISprite mMask;
    [SerializeField]
    private GameObject mCheckBoxButton;

    /// <summary>
    /// Flag to indicate whether there is any popup window showing
    /// </summary>
    public bool IsPopupWindowShowing { get; private set; }

    /// <summary>
    /// Callbacks for popup window custom actions
    /// </summary>
    private Action mOnPopupWindowShown;
    /// <summary>
    /// One-shot: OnPopupWindowClose clears it before invoking, so each callback runs at most once.
    /// </summary>
    private Action mOnPopupWindowClose;
    /// <summary>
    /// Receives the new checked state after each checkbox toggle in ClickHandler.
    /// </summary>
    private Action<bool> mOnChecked;
    /// <summary>
    /// When null, clicking the middle button just closes the normal window; the same applies to the
    /// right button field below.
    /// </summary>
    private Action mOnMiddleButtonClicked;
    private Action mOnRightButtonClicked;
    private Action mOnConfirmLogonFBClick;
    private LevelProperties grade;
    private Action mOnUpgradeButtonClicked;

    // Popup window control variables
    private List<Action> mPopupActionList;
    /// <summary>
    /// Gets one entry per layer opened, usually None; IsShowingPopupWindowByType reads it.
    /// </summary>
    private List<PopupWindowType> mShowingPopupWindowTypeList;
    /// <summary>
    /// Number of open layers across all panel kinds; when it falls back to zero,
    /// IsPopupWindowShowing is cleared and the queue advances.
    /// </summary>
    private int mPopupWindowLayerCount;
    /// <summary>
    /// Windows drawn elsewhere but counted here, so that CloseAllManagedPopupWindow can release
    /// their layers.
    /// </summary>
    private int mOtherWindowCount;

    public PopupWindowType PopupWindowShowing = PopupWindowType.None;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroying duplicates leaves one manager holding the button handlers and counters
            // across scene loads.
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start()
    {
        // Initialize popup window control variables
        mPopupActionList = new List<Action>();
        // The lists are created in Start, not Awake, so any Show or queue call must come after
        // this object's Start has run.
        mShowingPopupWindowTypeList = new List<PopupWindowType>();

        // CheckBox must have a child named box; Update sizes that child's collider and
        // ClickHandler matches clicks against it.
        mCheckBoxButton = CheckBox.transform.FindChild("box").gameObject;

        // Runs after mCheckBoxButton is cached, because a handler is registered on it.
        RegistListner();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        if (NormalPopupWindow.activeSelf)
        {
            // When the button row or the spinner is visible, the background reaches 130 units
            // below its anchor, otherwise 40.
            Background.bottomAnchor.absolute = (MiddleButton.transform.parent.gameObject.activeSelf || WaitingAnimation.activeSelf) ? -130 : -40;
            // With the button row visible, the message moves up 45 units to leave room for it.
            PopupMessage.transform.localPosition = MiddleButton.transform.parent.gameObject.activeSelf ? new Vector3(50, 45) : new Vector3(50, 0);
            var checkBoxButtonCollider = mCheckBoxButton.GetComponent<BoxCollider>();
            // Keeps the checkbox click area matched to its label text. Example: a label 200 wide
            // and 30 tall gives a center of (100, 0) and a size of (250, 50).
            checkBoxButtonCollider.center = new Vector3(CheckBox.GetComponent<UILabel>().width / 2f, 0);
            checkBoxButtonCollider.size = new Vector3(CheckBox.GetComponent<UILabel>().width + 50, CheckBox.GetComponent<UILabel>().height + 20);
        }
    }

    #region Show Popup Window

    public void ShowNetworkOfflinePopupWindow(Action onShown = null, Action onClose = null)
    {
        // The offline warning replaces a normal popup instead of waiting behind it; its close
        // releases that popup's layer.
        if (NormalPopupWindow.activeSelf)
        {
            CloseNormalPopupWindow();
        }

        ShowWarningPopupWindow("There is a problem connecting to the server. \nPlease check your network connection.", onShown, onClose);
    }

    public void ShowWarningPopupWindow(string popupMessage, Action onShown = null, Action onClose = null, float? autoCloseSeconds = null)
    {
        if (NormalPopupWindow.activeSelf)
        {
            // The warning takes over the layer of the popup already on screen
            --mPopupWindowLayerCount;
            // Drops one None entry so the type list matches the lowered count; OnPopupWindowShown
            // below adds one back.
            mShowingPopupWindowTypeList.Remove(PopupWindowType.None);
        }

        // Overwrites the callbacks of any popup being replaced, so that popup's close callback
        // never runs.
        mOnPopupWindowShown = onShown;
        mOnPopupWindowClose = onClose;

        HideUnnecessaryCompontents();
        CloseButton.gameObject.SetActive(true);
        Background.spriteName = "Status_PopUp_Alert";
        NormalPopupWindow.SetActive(true);
        PopupMessage.text = popupMessage;
        PopupMessage.color = new Color32(0, 0, 0, 255);
        mMask.gameObject.SetActive(true);
        OnPopupWindowShown();

        if (autoCloseSeconds.HasValue)
        {
            // The timer closes whatever normal popup is showing when it fires.
            ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, CloseNormalPopupWindow);
        }
    }

    public void ShowNormalPopupWindow(string popupMessage, Action onShown = null, Action onClose = null, float? autoCloseSeconds = null, NGUIText.Alignment alignment = NGUIText.Alignment.Left, bool displayOnTop = false)
    {
        // While another popup is up, the call is deferred and replayed when the layer count
        // reaches zero. The replay passes no displayOnTop, so it uses false.
        if (!displayOnTop && IsPopupWindowShowing)
        {
            // Add to waiting list
            AddToPopupList(() => ShowNormalPopupWindow(popupMessage, onShown, onClose, autoCloseSeconds, alignment));
            return;
        }

        mOnPopupWindowShown = onShown;
        mOnPopupWindowClose = onClose;

        // Clears the checkbox and buttons left over from an earlier popup; callers add buttons
        // after this method returns.
        HideUnnecessaryCompontents();
        CloseButton.gameObject.SetActive(false);
        Background.GetComponent<UISprite>().spriteName = "Status_PopUp";
        NormalPopupWindow.SetActive(true);
        PopupMessage.text = popupMessage;
        PopupMessage.alignment = alignment;
        PopupMessage.color = new Color32(61, 36, 18, 255);
        PopupMessage.effectStyle = UILabel.Effect.None;
        mMask.gameObject.SetActive(true);
        OnPopupWindowShown();

        if (autoCloseSeconds.HasValue)
        {
            ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, CloseNormalPopupWindow);
        }
    }

    public void ShowFirstLoginPopupWindow()
    {
        // Passed below as the onShown callback, so it runs once, right after the window opens, and
        // adds the Share and No Thanks buttons.
        var onMiddleButtonClicked = new Action(() =>
            {
                GAEventHelper.CreateGAEvent(GAEvent.FacebookPost.Post1_DialogShown, "FirstLogin");

                ShowMiddleButton("Share", PopupWindowManager.ButtonColor.Blue, () =>
                    {
                        // The popup closes before the feed request, which frees its layer first.
                        CloseNormalPopupWindow();

                        var facebookId = FacebookUserProfile.ID;
                        string captionLink = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=gamefeed&fbid=" + facebookId;
                        FacebookUIHelper.Instance.FeedAsync (true, FeedType.FirstLoginFaceBook, "First 5 clickers get 1,000 chips!", "SHARE", null, null, null, 2500, string.Empty,
                            captionLink, "First 5 clickers get 1,000 chips!", "First 5 clickers get 1,000 chips!", "Vegas-style slots with an engaging story! Click to show that stingy king who's the boss and rack up big wins!", "https://www.slots-studio.example/facebook/postpicture/150x150/General.png", string.Empty, string.Empty,
                            string.Empty, string.Empty,
                            null);
                    });

                ShowRightButton("No Thanks", PopupWindowManager.ButtonColor.Red, CloseNormalPopupWindow);
                // The first-login flag is cleared as soon as the buttons appear, whichever one the
                // player then picks.
                LocalUserAccount.GetInstance().IsFirstLoginFacebook = false;
                LocalUserAccount.GetInstance().SyncLocalUserAccount();
            });

        var message = "Get 2,500 chips now for letting your friends know about this fun game." +
                      "\n" +
                      "\nYou'll get an additional 500 chips for each friend joining the game.";

        // Builds other than the web player prefix a login-success line.
        if (!Global.IsWebPlayer)
        {
            message = "You have successfully logged in with Facebook." +
                      "\n" +
                      "\n" + message;
        }

        ShowNormalPopupWindow(message, onMiddleButtonClicked, autoCloseSeconds: null, alignment: NGUIText.Alignment.Left);
    }

    public void ShowConnectWithFacebookPopupWindow(Action onLoginButtonClicked, Action onLaterButtonClicked)
    {
        // Neither queued nor checked against IsPopupWindowShowing; it stacks a layer over whatever
        // is open.
        mConnectWithFacebook.SetActive(true);

        var loginButton = mConnectWithFacebook.transform.FindChild("LoginFacebookBtn").gameObject;
        var laterButton = mConnectWithFacebook.transform.FindChild("CloseBtn").gameObject;

        // Assigning onClick replaces the previous handler, so reopening does not stack callbacks.
        // The buttons only call back; the caller closes the panel.
        UIEventListener.Get(loginButton).onClick = (GameObject go) =>
        {
            if (null != onLoginButtonClicked)
            {
                onLoginButtonClicked.Invoke();
            }
        };

        UIEventListener.Get(laterButton).onClick = (GameObject go) =>
        {
            if (null != onLaterButtonClicked)
            {
                onLaterButtonClicked.Invoke();
            }
        };

        mMask.gameObject.SetActive(true);
        OnPopupWindowShown();
    }

    public void ShowLoginWaitingPopupWindow()
    {
        // Clears any normal popup so the login message replaces it. displayOnTop then forces it on
        // screen even if other windows still hold layers.
        if (IsPopupWindowShowing)
        {
            CloseNormalPopupWindow();
        }

        ShowNormalPopupWindow("Logging in with Facebook, please wait...", alignment: NGUIText.Alignment.Center, displayOnTop: true);
        ShowWaitingAnimation();
    }

    public void ShowSwitchUserWaitingPopupWindow()
    {
        if (IsPopupWindowShowing)
        {
            // Re-queues itself until every popup has closed.
            AddToPopupList(ShowSwitchUserWaitingPopupWindow);
            return;
        }

        ShowNormalPopupWindow("Switching account, please wait...", alignment: NGUIText.Alignment.Center, displayOnTop: false);
        ShowWaitingAnimation();
        ShowRightButton("Cancel", ButtonColor.Red, () =>
            {
                CloseNormalPopupWindow();
                User.CancelSwitchUserAccount();
            });
    }

    public void ShowWaitingPopupWindow()
    {
        mWaitingPopupWindow.SetActive(true);
        mMask.gameObject.SetActive(true);
        OnPopupWindowShown();
    }

    public void ShowOtherPopupWindow(PopupWindowType popupWindowType = PopupWindowType.None)
    {
        // Every call should be matched by CloseOtherPopupWindow, or the layer count never returns
        // to zero.
        mOtherWindowCount++;
        OnPopupWindowShown(popupWindowType);
    }
    #endregion

    #region Close Popup Window
    public void CloseAllManagedPopupWindow()
    {
        try
        {
            // If any step throws, the exception is discarded and the remaining steps do not run.
            CloseNormalPopupWindow();
            CloseConnectWithFacebookPopupWindow();
            CloseWaitingPopupWindow();
            CloseAllOtherPopupWindow();
        }
        catch (Exception)
        {

        }
    }

    public void CloseNormalPopupWindow()
    {
        // The active check makes a repeated close a no-op, so one popup never releases two layers.
        if (NormalPopupWindow != null && NormalPopupWindow.activeSelf)
        {
            NormalPopupWindow.SetActive(false);
            OnPopupWindowClose();
        }
    }

    public void CloseConnectWithFacebookPopupWindow()
    {
        if (mConnectWithFacebook != null && mConnectWithFacebook.activeSelf)
        {
            mConnectWithFacebook.SetActive(false);
            OnPopupWindowClose();
        }
    }

    public void CloseWaitingPopupWindow()
    {
        if (mWaitingPopupWindow != null && mWaitingPopupWindow.activeSelf)
        {
            mWaitingPopupWindow.SetActive(false);
            OnPopupWindowClose();
        }
    }

    public void CloseOtherPopupWindow(PopupWindowType popupWindowType = PopupWindowType.None)
    {
        mOtherWindowCount--;
        // Clamped so that extra closes cannot drive the count below zero.
        mOtherWindowCount = mOtherWindowCount < 0 ? 0 : mOtherWindowCount;
        OnPopupWindowClose(popupWindowType);
    }

    private void CloseAllOtherPopupWindow()
    {
        // Releases one layer per counted window. Once IsPopupWindowShowing turns false, further
        // calls return early.
        for (int i = 0; i < mOtherWindowCount; i++)
        {
            OnPopupWindowClose();
        }
        mOtherWindowCount = 0;
    }
    #endregion

    #region Popup Modifition
    public void UpdatePopupMessage(string popupMessage)
    {
        // Changes only the text; the buttons, colour and alignment stay as they were.
        PopupMessage.text = popupMessage;
    }

    public void ShowMiddleButton(string buttonTitle, ButtonColor buttonColor = ButtonColor.Green, Action onClicked = null)
    {
        mOnMiddleButtonClicked = onClicked;

        switch (buttonColor)
        {
            case ButtonColor.Green:
                MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Green_button";
                break;
            case ButtonColor.Blue:
                MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Blue_button";
                break;
            case ButtonColor.Red:
                MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Red_button";
                break;
        }

        // The title is drawn by the label on the button's parent, and that parent is the row that
        // is toggled.
        MiddleButton.transform.parent.GetComponent<UILabel>().text = buttonTitle;
        // The spinner and the button row share one slot; Update reads both when sizing the
        // background.
        WaitingAnimation.SetActive(false);
        MiddleButton.transform.parent.gameObject.SetActive(true);
    }

    public void ShowRightButton(string buttonTitle, ButtonColor buttonColor = ButtonColor.Green, Action onClicked = null)
    {
        mOnRightButtonClicked = onClicked;

        RightButton.transform.FindChild("label").GetComponent<UILabel>().text = buttonTitle;
        var button = RightButton.transform.GetComponent<UISprite>();
        switch (buttonColor)
        {
            case ButtonColor.Green:
                button.spriteName = "Universal_Green_button";
                break;
            case ButtonColor.Blue:
                button.spriteName = "Universal_Blue_button";
                break;
            case ButtonColor.Red:
                button.spriteName = "Universal_Red_button";
                break;
        }

        RightButton.gameObject.SetActive(true);

        // The right button and the checkbox are mutually exclusive; ShowCheckbox hides the right
        // button in turn.
        CheckBox.SetActive(false);
    }

    public void ShowCheckbox(string message, Action<bool> onChecked, bool isChecked = false)
    {
        mOnChecked = onChecked;

        CheckBox.GetComponent<UILabel>().text = message;
        CheckBox.SetActive(true);

        // The sprite name is the checkbox's only stored state; ClickHandler reads it back to
        // toggle.
        mCheckBoxButton.GetComponent<UIButton>().normalSprite = isChecked ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";

        RightButton.gameObject.SetActive(false);
    }

    public void ShowCloseButton(bool show)
    {
        CloseButton.gameObject.SetActive(show);
    }

    public void ShowWaitingAnimation()
    {
        MiddleButton.transform.parent.gameObject.SetActive(false);
        WaitingAnimation.SetActive(true);
    }
    #endregion

    #region Popup List Control
    public void AddToPopupList(Action popupAction)
    {
        mPopupActionList.Add(popupAction);
    }

    public void RemoveFromPopupList(Action popupAction)
    {
        // Matches by delegate equality, so removal needs a delegate equal to the one that was
        // added.
        if (mPopupActionList.Contains(popupAction))
        {
            mPopupActionList.Remove(popupAction);
        }
    }

    public void ClearPopupList()
    {
        mPopupActionList.Clear();
    }

    public bool IsShowingPopupWindowByType(PopupWindowType popupWindowType)
    {
        return mShowingPopupWindowTypeList.Contains(popupWindowType);
    }

    /// <summary>
    /// Runs at most one queued action each time the count reaches zero; later entries wait for the
    /// next time it does.
    /// </summary>
    private bool InvokeFirstActionFromPopupActionList()
    {
        var anyAction = mPopupActionList.Any();
        if (anyAction)
        {
            // Invoked before removal. If the action re-queues itself, the new entry goes to the
            // end, so RemoveAt(0) still drops the entry just run.
            mPopupActionList.First().Invoke();
            mPopupActionList.RemoveAt(0);
        }
        return anyAction;
    }
    #endregion

    #region PopupWindow Enum
    public enum ButtonColor
    {
        Red,
        Blue,
        Green,
    }

    public enum PopupWindowType
    {
        None,
        PuppyTrickPanel
    }
    #endregion

    #region Hidden Helper Functions
    private void HideUnnecessaryCompontents()
    {
        // Resets the optional rows before each normal or warning popup.
        CheckBox.SetActive(false);
        MiddleButton.transform.parent.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
    }

    private void OnPopupWindowShown(PopupWindowType popupWindowType = PopupWindowType.None)
    {
        ++mPopupWindowLayerCount;
        IsPopupWindowShowing = true;
        mShowingPopupWindowTypeList.Add(popupWindowType);

        // Any open layer disables the menu.
        MenuHelper.EnableMenu(false);

        if (mOnPopupWindowShown != null)
        {
            // Cleared before the call, so a callback that opens another popup can register its own
            // shown callback.
            var onShown = mOnPopupWindowShown;
            mOnPopupWindowShown = null;
            onShown();
        }
    }

    private void OnPopupWindowClose(PopupWindowType popupWindowType = PopupWindowType.None)
    {
        // Closes that arrive when nothing is showing are ignored, so the counters are not touched.
        if (!IsPopupWindowShowing)
        {
            return;
        }

        // Removes only one matching entry, leaving the entries of other open layers.
        if (mShowingPopupWindowTypeList.Contains(popupWindowType))
        {
            mShowingPopupWindowTypeList.Remove(popupWindowType);
        }

        --mPopupWindowLayerCount;
        mPopupWindowLayerCount = mPopupWindowLayerCount < 0 ? 0 : mPopupWindowLayerCount;

        // The mask stays up while the normal, waiting or Facebook panel is still visible; counted
        // other windows do not keep it.
        if (!NormalPopupWindow.activeSelf && !mWaitingPopupWindow.activeSelf)
        {
            if (mConnectWithFacebook == null || !mConnectWithFacebook.activeSelf)
            {
                mMask.gameObject.SetActive(false);
            }
        }

        try
        {
            if (mOnPopupWindowClose != null)
            {
                var onClose = mOnPopupWindowClose;
                mOnPopupWindowClose = null;
                // A throwing close callback is logged, and the count and queue handling below
                // still runs.
                onClose();
            }
        }
        catch (Exception exception)
        {
            Logger.LogWarning("Throw exception in OnPopupWindowClose, exception: " + exception);
        }

        if (mPopupWindowLayerCount == 0)
        {
            IsPopupWindowShowing = false;
            // The menu is not re-enabled while a spin is in progress.
            if (!Global.IsInSpinStatus)
            {
                MenuHelper.EnableMenu(true);
            }

            InvokeFirstActionFromPopupActionList();
        }
    }

    private void RegistListner()
    {
        // All four buttons share one handler, which tells them apart by GameObject identity.
        UIEventListener.Get(CloseButton.gameObject).onClick = ClickHandler;
        UIEventListener.Get(MiddleButton).onClick = ClickHandler;
        UIEventListener.Get(RightButton).onClick = ClickHandler;
        UIEventListener.Get(mCheckBoxButton).onClick = ClickHandler;
    }

    private void ClickHandler(GameObject gameObj)
    {
        if (gameObj == CloseButton.gameObject)
        {
            CloseNormalPopupWindow();
        }
        else if (gameObj == mCheckBoxButton)
        {
            // Toggles the state held in the sprite: Pressed becomes unchecked (false), and any
            // other sprite becomes checked (true).
            var isChecked = !mCheckBoxButton.GetComponent<UIButton>().normalSprite.Equals("Settings_Checkbox_Pressed");
            mCheckBoxButton.GetComponent<UIButton>().normalSprite = isChecked ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
            if (mOnChecked != null)
            {
                mOnChecked(isChecked);
            }
        }
        else if (gameObj == MiddleButton)
        {
            if (mOnMiddleButtonClicked != null)
            {
                mOnMiddleButtonClicked();
            }
            else
            {
                // With no callback set, the button acts as a close button.
                CloseNormalPopupWindow();
            }
        }
        else if (gameObj == RightButton)
        {
            if (mOnRightButtonClicked != null)
            {
                mOnRightButtonClicked();
            }
            else
            {
                CloseNormalPopupWindow();
            }
        }
    }
    #endregion
}
