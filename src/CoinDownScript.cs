/*
 * Plays the coin-fall sound two seconds after this object starts, through a delayed callback.
 */
using UnityEngine;

public class CoinDownScript : MonoBehaviour {
    public GameObject coinDown;
    
    void Start () {
        ExecuteTimer.ExecuteAfterSeconds(2f, () =>
        {
            SoundManager.Instance.PlaySound(Sound.BigHugeWinCoinsFall, false, -1f);
        });
        
    }
	
	void Update () {
		
	}
}
