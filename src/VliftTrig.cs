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
	/// Matching the player tag currently has no effect.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
		}
	}
}
