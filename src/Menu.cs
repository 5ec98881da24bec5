/*
 * Keeps a static reference to the most recently awakened Menu, and deactivates its GameObject when
 * the close button wired up in Awake is clicked.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public static Menu instance;
	public GameObject menuCloseBtn;

	// Use this for initialization
	void Awake () {
		RegistListner();
		instance = this;
	}

	public void Play(){
		gameObject.SetActive(true);
	}

	public void Stop(){
		gameObject.SetActive(false);
	}

	void Start(){

	}

	void RegistListner(){
		// Assigning onClick with = replaces any handler already set on that button.
		UIEventListener.Get(menuCloseBtn).onClick = ClickHandler;
	}
	
	private void ClickHandler(GameObject button){
		if (button == menuCloseBtn){
			Stop ();
		}
	}

	void Update () {
	
	}
}
