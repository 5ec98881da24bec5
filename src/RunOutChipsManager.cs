/*
 * Awake publishes the instance, and Start wires one shared click handler to the four buttons.
 * Start hides the window and the feedback panel unless Global.isShowOutChipsWindow is already set.
 * Showing sets the flag, shows the window, hides the feedback panel and disables the menu, and
 * CloseWindow undoes all four. The buy and invite buttons close the window before opening their
 * own screen. The feedback button opens the panel on top and leaves the window open.
 */
using UnityEngine;

/// <summary>
/// The window shown when a spin can't be paid: buy chips, invite friends for chips, or answer the
/// feedback survey for chips. Global.isShowOutChipsWindow is true while it is open.
/// </summary>
public class RunOutChipsManager : MonoBehaviour
{
    public static RunOutChipsManager Instance;

    public GameObject RunOutChipsWindow;
    public GameObject BuyChipsBtn;
    public GameObject InviteFriendsBtn;
    public GameObject FeedBackBtn;
    public GameObject CloseBtn;
    public FeedBackManager FeedBack;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RegistListner();
        // If ShowOperationRemindAfterRunOutChips ran before Start, the flag is set and the window
        // is left as it is.
        if (!Global.isShowOutChipsWindow)
        {
            RunOutChipsWindow.SetActive(false);
            FeedBack.gameObject.SetActive(false);
        }
    }

    public void ShowOperationRemindAfterRunOutChips()
    {
        Global.isShowOutChipsWindow = true;
        RunOutChipsWindow.SetActive(true);
        FeedBack.gameObject.SetActive(false);
        // The menu stays disabled until CloseWindow turns it back on, so every way out goes
        // through CloseWindow.
        MenuHelper.EnableMenu(false);
    }

    public void CloseWindow()
    {
        RunOutChipsWindow.SetActive(false);
        FeedBack.gameObject.SetActive(false);
        Global.isShowOutChipsWindow = false;
        MenuHelper.EnableMenu(true);
    }

    /// <summary>
    /// The button is matched by reference against the four fields; any other object does nothing.
    /// </summary>
    private void ClickHandler(GameObject button)
    {
        if (button == BuyChipsBtn)
        {
            // Closing first clears the flag and turns the menu back on before the shop opens.
            CloseWindow();
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseFirstLevelItem.BuyChips, GAEventHelper.IAPEntryPoint.OutofChips);
        }
        else if (button == InviteFriendsBtn)
        {
            CloseWindow();
            InviteFriendUIManager.Instance.ShowInviteFriendPanel(null);
        }
        else if (button == FeedBackBtn)
        {
            // The flag stays true and the menu stays disabled while the survey is open.
            FeedBack.gameObject.SetActive(true);
        }
        else if (button == CloseBtn)
        {
            CloseWindow();
        }
    }

    private void RegistListner()
    {
        // Assigning onClick replaces any handler these buttons had before.
        UIEventListener.Get(BuyChipsBtn).onClick = ClickHandler;
        UIEventListener.Get(InviteFriendsBtn).onClick = ClickHandler;
        UIEventListener.Get(FeedBackBtn).onClick = ClickHandler;
        UIEventListener.Get(CloseBtn).onClick = ClickHandler;
    }
}
