/*
 * Drives a coin-flying effect. Start records each coin's local position and rotation. HideCoinFly
 * deactivates the object and writes those recorded values back, so the next run begins from the
 * same layout. FinishCoinFly raises the animator speed and addCoin resets it while updating the
 * chip count.
 */
using UnityEngine;

public class CoinArray : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without any check, so if several instances exist, the last one to wake is the
    /// one reachable here.
    /// </summary>
    public static CoinArray Instance;

    public GameObject[] coins;
    int coinCount;

    bool soundPlayed = false;


    public Vector3[] coinsLocalPosition;
    public Quaternion[] coinsLocalRotation;

    public Animator coinArrayAnimator;

    private void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        // The arrays are sized once here, and HideCoinFly loops over coinCount, so the coins array
        // must keep its length after Start.
        coinCount = coins.Length;
        coinsLocalPosition = new Vector3[coinCount];
        coinsLocalRotation = new Quaternion[coinCount];

        for (int i = 0; i < coinCount; i++)
        {
            coinsLocalPosition[i] = coins[i].transform.localPosition;
            coinsLocalRotation[i] = coins[i].transform.localRotation;
        }

        coinArrayAnimator = GetComponent<Animator>();
    }
	
	void Update () {
		
	}

    public void FinishCoinFly()
    {
        // A thousandfold speed makes the animation run almost instantly to its end; addCoin sets
        // it back to 1.
        coinArrayAnimator.speed = 1000f;
    }

    public void ShowCloseButton()
    {
        if (SpinResult.Instance.WinType == WinType.BigWin
            || SpinResult.Instance.WinType == WinType.HugeWin)
        {
            GameWinPanel.instance.CloseButtonObject.SetActive(true);
        }
    }

    public void HideCoinFly()
    {
        gameObject.SetActive(false);
        for (int i = 0; i < coinCount; i++)
        {
            // The recorded transforms undo the animation's movement, leaving each coin where it
            // stood at Start.
            coins[i].transform.localPosition = coinsLocalPosition[i];
            coins[i].transform.localRotation = coinsLocalRotation[i];
        }
        
    }

    public void ShowCoinFly()
    {
        SoundManager.Instance.PlaySound(Sound.CoinFly, false, -1f);
    }

    public void addCoin()
    {
        SoundManager.Instance.PlaySound(Sound.CoinIncrease, false, -1f);
        UpMenu.Instance.UpdateChipCountWhileCoinsFlyingUp();
        // Restores normal playback speed after any FinishCoinFly speed-up.
        coinArrayAnimator.speed = 1f;
        LockWheelsManager.Instance.RefreshOutOfGemsPopupData();
    }
}
