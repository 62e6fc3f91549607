using UnityEngine;

public class VliftTrig : MonoBehaviour 
{
	
	public GameObject PlatformToActivate;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame

	void Update () 
	{
	
	}

	/// <summary>
	/// Turns on the assigned platform when the player enters.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			PlatformToActivate.gameObject.SetActive(true);
		}
	}
}
