/*
 * On first player contact, plays a sound, disables control, makes the player a trigger, launches
 * it upward and sets the dead animation; a later contact reloads the scene.
 */
using UnityEngine;

public class restart : MonoBehaviour 
{

	public float jumpForce;
	
	bool dead = false;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			if (dead)
			{
				Application.LoadLevel (Application.loadedLevel);
			}
			else
			{
			audio.Play();
			other.GetComponent<PlatformerCharacter2D>().enabled = false;
			other.collider2D.isTrigger = true;
			dead = true;
			other.rigidbody2D.velocity = new Vector2(0, jumpForce);
			other.GetComponent<Animator> ().SetBool ("dead", true);
				
			}

		}



	}
}
