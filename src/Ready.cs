/*
 * Unity component whose Start wires the assigned button so that a click loads the "Init" scene.
 */
using UnityEngine;

public class Ready : MonoBehaviour {
	public GameObject button;

	// Use this for initialization
	void Start () {
		RegistListner ();
	}
	
	
	private void RegistListner()
	{
		// Assigning onClick replaces any click handler already set on this button's listener.
		UIEventListener.Get (button).onClick = buttonClick;
	}
	
	private void buttonClick(GameObject level)
	{
		SceneManager.LoadScene (new global::Scene("Init"));
	}
}
