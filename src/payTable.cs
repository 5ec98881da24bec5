/*
 * Switches a pay-table panel between a pay-lines tab and a jackpot tab. Awake publishes the
 * component as the static Instance, and Start wires four GameObjects' clicks to one handler. That
 * handler shows pay lines for the pay-lines tab or its button in the jackpot view, and shows the
 * jackpot tab for the other two.
 */
using UnityEngine;

public class payTable : MonoBehaviour
{
    public static payTable Instance = null;
    public GameObject PayLinesTab;
    public GameObject JackpotBtnInPayLines;
    public GameObject JackpotTab;
    public GameObject PayLinesBtnInJackpot;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RegistListner();
    }

    public void ShowPaylines()
    {
        PayLinesTab.gameObject.SetActive(true);
        JackpotTab.gameObject.SetActive(false);
    }

    public void ShowJackpot()
    {
        PayLinesTab.gameObject.SetActive(false);
        JackpotTab.gameObject.SetActive(true);
    }

    public void showShop(bool isPayForFriend = false)
    {
        // Records in PayHelper whether the purchase is for a friend, hides the pay-lines tab and
        // its button, and sets a global flag; the jackpot tab is left as it is.
        PayHelper.IsPayForFriend = isPayForFriend;
        PayLinesTab.gameObject.SetActive(false);
        PayLinesBtnInJackpot.gameObject.SetActive(false);
        Global.isShowShopWindow = true;
    }

    void ClickHandler(GameObject button)
    {
        // The tab objects themselves are registered as buttons, so clicking the visible tab
        // re-shows that same tab.
        if (button == PayLinesTab || button == PayLinesBtnInJackpot)
        {
            this.ShowPaylines();
        }
        else if (button == JackpotBtnInPayLines || button == JackpotTab)
        {
            this.ShowJackpot();
        }
    }

    private void RegistListner()
    {
        // Assigning onClick replaces any handler set earlier on these objects; all four fields
        // must be set in the scene or Get fails.
        UIEventListener.Get(PayLinesTab).onClick = ClickHandler;
        UIEventListener.Get(JackpotBtnInPayLines).onClick = ClickHandler;
        UIEventListener.Get(PayLinesBtnInJackpot).onClick = ClickHandler;
        UIEventListener.Get(JackpotTab).onClick = ClickHandler;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
