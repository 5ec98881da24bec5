using UnityEngine;

public class BonusGameTipsWindow : MonoBehaviour
{
    /// <summary>
    /// When a player wins freespins he will see this message that says “Congratulations! You won “x” free spins!” where “x” is replaced with the actual amount of free spins earned.
    /// When a player wins the bonus game he will be presented with this message that says “Congratulations! You won a bonus game.”.
    /// For Bonus 4 we changed the message to “King Bling is trying to steal your win! Strike back at him to steal some of his money!”
    /// For Bonus 3 we changed the message to “Your puppy can do tricks to help your game! Pick a trick to play and he’ll help you win extra!”
    /// For Bonus 2 we changed the message to “Congratulations! The bonus icons are now turning to WILD and will stay for the next 5 spins.”
    /// </summary>
    public GameObject FreeSpinPanel;
    public GameObject BonusGamePanel;
    public GameObject BonusGameMessage;
    public GameObject BonusSpinButton;
    public GameObject BonusGameTitle;
    public Shader Flashing;
    public Shader Transparent;
    public Texture FreeSpinTexture;
    public Texture BonusGameTexture;
    public Texture BonusWinTexture;

    public static BonusGameTipsWindow Instance;
    public bool isBonusGameWindowShowing = false;

    void Awake()
    {
        Instance = this;
        BonusGamePanel.SetActive(false);
        RegistListner();
    }

    void RegistListner()
    {
        UIEventListener.Get(BonusSpinButton).onClick = ClickHandler;
    }

    void ClickHandler(GameObject gameObj)
    {
        if (gameObj == BonusSpinButton)
        {
            isBonusGameWindowShowing = false;
            BonusGamePanel.SetActive(false);
        }
    }

    public void ShowBonusGameResultWindow(BonusGameType type)
    {
        if (Global.BonusGameRewardChips == 0)
        {
            return;
        }
        string message = string.Empty;
        switch (type)
        {
            case BonusGameType.BONUS_STRIKEBACK:
                message = string.Format("Congratulations! You won {0} chips from striking back at King Bling.",
                    Global.ConvertToStringWithComma(Global.BonusGameRewardChips));
                break;
            case BonusGameType.BONUS_PUPPYTRICKS:
                message = string.Format("Congratulations! Your puppy helped you win {0} chips.",
                    Global.ConvertToStringWithComma(Global.BonusGameRewardChips));
                break;
            default:
                message = string.Format("Congratulations! You won {0} chips from the bonus game.",
                    Global.ConvertToStringWithComma(Global.BonusGameRewardChips));
                break;
        }
        BonusGamePanel.SetActive(true);
        FreeSpinPanel.SetActive(false);

        BonusGameTitle.GetComponent<UITexture>().mainTexture = BonusWinTexture;
        BonusGameTitle.GetComponent<UITexture>().shader = Transparent;
        BonusGameTitle.GetComponent<UIWidget>().width = 512;
        BonusGameTitle.GetComponent<UIWidget>().height = 120;
        BonusGameTitle.transform.localPosition = new Vector3(0f, 158f, 0f);
        BonusGameTitle.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        BonusGameMessage.GetComponent<UILabel>().text = message;
        BonusGameMessage.GetComponent<UILabel>().color = new Color32(79, 28, 28, 255);

        isBonusGameWindowShowing = true;
    }

    public void ShowBonusGameTipsWindows(BonusGameType type)
    {
        string message = string.Empty;
        switch (type)
        {
            case BonusGameType.BONUS_FREESPINS:
                message = string.Format("Congratulations! You won {0} free spins!", FreeSpinManager.Instance.GetCountRemaining());
                break;
            case BonusGameType.BONUS_STRIKEBACK:
                message = "King Bling is trying to steal your win! Strike back at him to steal some of his money!";
                break;
            case BonusGameType.BONUS_PUPPYTRICKS:
                message = "Your puppy can do tricks to help your game! Pick a trick to play and he'll help you win extra!";
                break;
            case BonusGameType.BONUS_WILD:
                message = "Congratulations! The bonus icons are now turning to WILD and will stay for the next " + Global.ConvertToStringWithComma(5) + " spins.";
                break;
            default:
                message = "Congratulations! You won a bonus game.";
                break;
        }
        FreeSpinPanel.SetActive(false);
        BonusGamePanel.SetActive(true);

        if (type == BonusGameType.BONUS_FREESPINS)
        {
            BonusGameTitle.GetComponent<UITexture>().mainTexture = FreeSpinTexture;
            BonusGameTitle.GetComponent<UITexture>().shader = Flashing;
            BonusGameTitle.transform.localPosition = new Vector3(0f, 162f, 0f);
            BonusGameTitle.transform.localScale = new Vector3(1.5f, 1.5f, 0f);
            BonusGameTitle.GetComponent<UIWidget>().width = 512;
            BonusGameTitle.GetComponent<UIWidget>().height = 124;
        }
        else
        {
            BonusGameTitle.GetComponent<UITexture>().mainTexture = BonusGameTexture;
            BonusGameTitle.GetComponent<UITexture>().shader = Transparent;
            BonusGameTitle.transform.localPosition = new Vector3(0f, 215f, 0f);
            BonusGameTitle.transform.localScale = new Vector3(1.5f, 1.5f, 0f);
            BonusGameTitle.GetComponent<UIWidget>().width = 512;
            BonusGameTitle.GetComponent<UIWidget>().height = 208;
        }
        
        BonusGameMessage.GetComponent<UILabel>().text = message;
        BonusGameMessage.GetComponent<UILabel>().color = new Color32(79, 28, 28, 255);

        isBonusGameWindowShowing = true;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
