/*
 * Play activates the panel, resets every child through HideContent, then turns the labels and, by
 * its flags, the coins and fireworks back on. Stop and the close button reset the children and
 * deactivate the panel. mIsShown guards Start, which Unity runs after activation and before the
 * first Update, so a Play called before Start is not wiped by Start's reset.
 */
using UnityEngine;

/// <summary>
/// The win panel: title and credits, coins flying (their clip's events count the chips up and show the close
/// button of a big or huge win), fireworks for big and huge wins.
/// Global.IsGameWinPanelClosed is false while it shows a win and true once it is closed.
/// </summary>
public class GameWinPanel : MonoBehaviour
{
    public static GameWinPanel instance;

    public GameObject CloseButtonObject;
    public CoinArray CoinArray;
    public CoinDownScript CoinDown;
    public Firework Firework;
    public UILabel WinTypeLabel;
    public UILabel WinCreditLabel;

    private bool mIsShown;

    void Awake()
    {
        instance = this;
        // The flag is true until the first Play and again after each Stop.
        Global.IsGameWinPanelClosed = true;
    }

    void Start()
    {
        UIEventListener.Get(CloseButtonObject).onClick = OnCloseButtonClick;
        if (!mIsShown)
        {
            HideContent();
        }
    }

    public void Play(WinType winType, int winCredits, bool isPlayCoins = false, bool isPlayFireworks = false)
    {
        gameObject.SetActive(true);
        HideContent();
        mIsShown = true;
        Global.IsGameWinPanelClosed = false;

        WinTypeLabel.gameObject.SetActive(true);
        WinTypeLabel.text = GetWinTitle(winType);
        WinCreditLabel.gameObject.SetActive(true);
        WinCreditLabel.text = Global.ConvertToStringWithComma(winCredits);

        if (isPlayCoins)
        {
            CoinArray.gameObject.SetActive(true);
            // CoinDown appears only for a huge win, and only when coins are requested.
            CoinDown.gameObject.SetActive(winType == WinType.HugeWin);
        }
        // Fireworks need both the flag and a big or huge win; a bonus or plain win gets none even
        // with the flag set.
        if (isPlayFireworks && (winType == WinType.BigWin || winType == WinType.HugeWin))
        {
            Firework.Play();
        }
    }

    public void Stop()
    {
        HideContent();
        Firework.Stop();
        mIsShown = false;
        Global.IsGameWinPanelClosed = true;
        gameObject.SetActive(false);
    }

    public void HideWinCredit()
    {
        WinCreditLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// This shows only fireworks: it skips HideContent and leaves Global.IsGameWinPanelClosed
    /// unchanged, so labels left on by an earlier Play stay visible.
    /// </summary>
    public void PlayFireworksWithoutBtnAndCredits()
    {
        gameObject.SetActive(true);
        mIsShown = true;
        Firework.Play();
    }

    public void StopFireworksWithoutBtnAndCredits()
    {
        Firework.Stop();
    }

    private void OnCloseButtonClick(GameObject button)
    {
        Stop();
    }

    private void HideContent()
    {
        CloseButtonObject.SetActive(false);
        WinTypeLabel.gameObject.SetActive(false);
        WinCreditLabel.gameObject.SetActive(false);
        CoinArray.HideCoinFly();
        CoinDown.gameObject.SetActive(false);
        Firework.gameObject.SetActive(false);
    }

    private static string GetWinTitle(WinType winType)
    {
        switch (winType)
        {
            case WinType.BigWin:
                return "BIG WIN";
            case WinType.HugeWin:
                return "HUGE WIN";
            case WinType.BonusWin:
                return "BONUS WIN";
            default:
                return "WIN";
        }
    }
}
