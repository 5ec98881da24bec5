using UnityEngine;

//reel Background
public class WheelBg : MonoBehaviour {

	public static WheelBg Instance;

	public UISprite wheelBgSprite;


	// Use this for initialization
	void Awake () {
	Instance = this;	
	}
	
	void Start(){
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
