using UnityEngine;

public class FeedPuppyFinished : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ReturnToMainGame()
    {
        SceneManager.LoadScene(SceneManager.PreviousScene);
    }
}
