/*
 * Shows or hides the coin object by switching its GameObject active state on Play or Stop.
 */
using UnityEngine;

public class PreCoin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Stop()
	{
		// Deactivating also halts this component's Update and hides child objects until Play runs.
		this.gameObject.SetActive(false);
		
	}
	public void Play()
	{
		this.gameObject.SetActive(true);
		
	}

    public void HideGameWinCredits()
    {
    }

}
