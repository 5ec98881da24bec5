/*
 * Runs a pick-one-of-three coin bonus round. Start logs a scene event and asks BonusGameManager to
 * show the intro, passing RegistListner as the callback that wires clicks on the three coins. A
 * click locks all coins, then CoinClick rolls the prizes, fills the labels and starts the
 * Animator. When OnAnimationFinished is called, EndBonusGame pays out bonusWinCredits, shows the
 * win panel and hands control back to BonusGameManager.
 */
using System.Collections;
using UnityEngine;

//捡箱子
public class Boxes : MonoBehaviour
{
    public GameObject Coin1;
    public GameObject Coin2;
    public GameObject Coin3;
    public GameObject Coin1Label;
    public GameObject Coin2Label;
    public GameObject Coin3Label;
    public GameObject x1;
    public GameObject x2;
    public GameObject x3;
    private int bonusWinCredits;

    void Start()
    {
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName, "start", SceneManager.PreviousScene.SceneName);
        BonusGameManager.Instance.PlayBonusGame("Pick A \nCoin \nTo win big!", RegistListner);

        SoundManager.Instance.PlaySound(Sound.UnderSea);
        SoundManager.Instance.PlaySound(Sound.Level6Background);
    }

    void Update()
    {
    }

    void RegistListner()
    {
        UIEventListener.Get(Coin1).onClick = ClickHandler;
        UIEventListener.Get(Coin2).onClick = ClickHandler;
        UIEventListener.Get(Coin3).onClick = ClickHandler;
    }

    //点击事件
    void ClickHandler(GameObject button)
    {
        // Becomes the 1-based number of the clicked coin.
        int index = 0;
        if (button == Coin1)
        {
            if (Coin1 != null)
                index = 1;
        }
        else if (button == Coin2)
        {
            if (Coin2 != null)
                index = 2;
        }
        else if (button == Coin3)
        {
            if (Coin3 != null)
                index = 3;
        }

        // Disabling every collider after the first pick stops later clicks from rolling and
        // replacing the prize.
        Coin1.GetComponent<BoxCollider>().enabled = false;
        Coin2.GetComponent<BoxCollider>().enabled = false;
        Coin3.GetComponent<BoxCollider>().enabled = false;

        CoinClick(index);
    }

    //箱体点击
    void CoinClick(int coinIndex)
    {
        // Integer Random.Range excludes its upper bound, so each prize is 100 to 590 in steps of
        // 10; a roll of 23 gives 230.
        int random1 = Random.Range(10, 60) * 10;
        int random2 = Random.Range(10, 60) * 10;
        int random3 = Random.Range(10, 60) * 10;

        int[] bonusArray = { random1, random2, random3 };
        // Coin 2 wins bonusArray[1]; all three labels are filled so the unpicked prizes are
        // revealed too.
        bonusWinCredits = bonusArray[coinIndex - 1];

        Coin1Label.GetComponent<UILabel>().text = bonusArray[0].ToString();
        Coin2Label.GetComponent<UILabel>().text = bonusArray[1].ToString();
        Coin3Label.GetComponent<UILabel>().text = bonusArray[2].ToString();
        // The Animator is enabled only after the labels are set, with CoinNumber holding the
        // 0-based pick.
        gameObject.GetComponent<Animator>().SetInteger("CoinNumber", coinIndex - 1);
        gameObject.GetComponent<Animator>().enabled = true;

    }

    void OnAnimationFinished()
    {
        // Stopping first keeps a repeated call from running two payouts at once.
        StopCoroutine("EndBonusGame");
        //回调展示数据以及进行结算
        StartCoroutine("EndBonusGame");
    }

    IEnumerator EndBonusGame()
    {


        GamePlayer.Instance.SetBonusWin(bonusWinCredits);

        GameWinPanel.instance.Play(WinType.BonusWin, bonusWinCredits);
        // The win panel stays up for six seconds before the round is ended with the same amount.
        yield return new WaitForSeconds(6);

        GameWinPanel.instance.Stop();
        BonusGameManager.Instance.EndBonusGame("You won " + bonusWinCredits + "!", bonusWinCredits);
        StopCoroutine("EndBonusGame");
    }

    void OnDestroy()
    {
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.PreviousScene.SceneName, "end", SceneManager.PrePreScene.SceneName);
    }

}
