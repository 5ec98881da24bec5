using UnityEngine;

public class iconsScript : MonoBehaviour
{
	public string SpinResultName;
	public static iconsScript Instance;
	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
