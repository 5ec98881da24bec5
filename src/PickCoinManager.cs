/*
 * Runs a one-pick chest bonus game. PlayPickCoinGame starts background sounds and resets every
 * chest to closed and clickable. A click on any chest disables them all and opens the picked one
 * with a random credit, which becomes the bonus win; the other chests' credits are also shown. Two
 * seconds later EndPickCoinGame stops the sounds and hides the game.
 */
using UnityEngine;

public class PickCoinManager : MonoBehaviour {
    [SerializeField]
    private GameObject mPickGame;
    [SerializeField]
    private GameObject[] mChests;

    private int mWonCredit = 0;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static PickCoinManager Instance;
    private void Awake()
    {
        Instance = this;
    }

    private void Start ()
    {
        RegistListener();
	}

    private void Update ()
    {
	}

    public void PlayPickCoinGame()
    {
        SoundManager.Instance.PlaySound(Sound.UnderSea);
        SoundManager.Instance.PlaySound(Sound.Level6Background);
        mPickGame.SetActive(true);

        mPickGame.transform.FindChild("WinMessage").GetComponent<UILabel>().gameObject.SetActive(false);
        foreach (GameObject chest in mChests)
        {
            chest.GetComponent<BoxCollider>().enabled = true;
            chest.GetComponent<UISprite>().spriteName = "chestclosed";
            chest.transform.FindChild("Credit").GetComponent<UILabel>().gameObject.SetActive(false);
        }
    }
    public void EndPickCoinGame() 
    {
        SoundManager.Instance.StopSound(Sound.UnderSea);
        SoundManager.Instance.StopSound(Sound.Level6Background);
        mPickGame.SetActive(false);
    }

    private void OpenOrCloseChest(GameObject chest, bool bOpen)
    {

        Color YELLOW = new Color32(247, 190, 24, 255);
        Color YELLOWEFFECT = new Color32(204, 84, 10, 255);
        Color WHITE = new Color32(255, 255, 255, 255);
        Color BLACKEFFECT = new Color32(0, 0, 0, 255);


        UILabel label = chest.transform.FindChild("Credit").GetComponent<UILabel>();
        label.gameObject.SetActive(true);
        // Random.Range with ints excludes the upper bound, so credits run from 100 to 590 in steps
        // of 10; each chest gets its own draw, shown even when not picked.
        int randomCredit = Random.Range(10, 60) * 10;
        label.text = Global.ConvertToStringWithComma(randomCredit);
        if (bOpen) 
        {
            chest.GetComponent<UISprite>().spriteName = "chestopen";
            label.color = YELLOW;
            label.effectColor = YELLOWEFFECT;
            // Kept for ShowWinMessage, which runs after the loop in OnChestClicked.
            mWonCredit = randomCredit;

            GamePlayer.Instance.SetBonusWin(randomCredit);
        }
        else 
        {
            chest.GetComponent<UISprite>().spriteName = "chestclosed";
            label.color = WHITE;
            label.effectColor = BLACKEFFECT;
        }

    }

    private void ShowWinMessage()
    {
        GameObject mWinMessage = mPickGame.transform.FindChild("WinMessage").gameObject;
        mWinMessage.GetComponent<UILabel>().gameObject.SetActive(true);
        mWinMessage.GetComponent<UILabel>().text = "You Won " + mWonCredit + "!";
        // Resetting the tween replays the scale animation on each win.
        mWinMessage.GetComponent<TweenScale>().enabled = true;
        mWinMessage.GetComponent<TweenScale>().ResetToBeginning();
    }

    private void OnChestClicked(GameObject button)
    {
        foreach (GameObject chest in mChests)
        {
            // All colliders go off so that only one chest can be picked per round;
            // PlayPickCoinGame turns them back on.
            chest.GetComponent<BoxCollider>().enabled = false;
            bool bOpen = (button == chest);
            OpenOrCloseChest(chest, bOpen);
        }

        ShowWinMessage();
	
    ExecuteTimer.ExecuteAfterSeconds(2,
      new System.Action(EndPickCoinGame));
    }

    private void RegistListener()
    {
        foreach (GameObject chest in mChests)
        {
            UIEventListener.Get(chest).onClick = OnChestClicked;
        }
    }
}
