using UnityEngine;

//basic platformer controller that controlls our player collisions and movements, including an implemented falling animation and rising animation
public class PlatformerCharacter2D : MonoBehaviour 
{
	//The speed of our character.
	public float speed;

	//The amount of force that our character jumps by on platforms.
	public float jumpForce;

	//The amount of force that our character jumps by on moving platforms.
	public float jumpForce2;

	//Our character's animation controller.
	public Animator anim;
	
	//This sets up for use the ground check we'll be using to see if our character is touching the ground.
	private Transform groundCheck;
	
	//checks if our character is facing right or not to determine which way the sprite is flipped
	private bool faceRight = true;
	
	
	//When script starts, this transforms our ground check so we can access it
	void Start ()
	{
		// This needs a child named "GroundCheck"; if there is none, Find returns null.
		groundCheck = transform.Find("GroundCheck");
		anim = GetComponent<Animator>();
	}
	
	//Use Fixed update for main movement controls for our player.
	//FixedUpdate is ideal because it primarily works around our Rigidbody2D, if we incorporate any of our
	//Rigidbody2D controls into our update, which is related to physics operation, we may have issues with incorrect updates
	//because of how our game frames operate.
	void FixedUpdate () 
	{
		//checks here to see if our left keys are being pressed.
		if (Input.GetKey ("a") || Input.GetKey ("left")) 
		{
			//Set our facing right parameter to false, so we know the direction
			//our character is facing. 
			faceRight = false;
			
			//Sets our playerAnimation state to walking left.
			anim.SetBool ("a", true);

			//Checks to see if our current character's location is greater than the left of the camera view.
			//If so, the player is allowed to walk left. If not, the player cannot move beyond the camera, 
			//so they cannot walk offscreen.
			if (transform.position.x > Camera.main.collider2D.bounds.min.x) 
			{
				//Move the character to the left by our speed amount along our deltaTime, which is our computer's frame time.
				transform.Translate (-speed * Time.deltaTime, 0, 0);
			}
		}
		
		//checks here to see if our right keys are being pressed.
		if (Input.GetKey ("d") || Input.GetKey ("right")) 
		{
			//Set our facing right parameter to true, so we know the direction
			//our character is facing.
			faceRight = true;
			
			//Sets our playerAnimation state to walking right.
			anim.SetBool ("d", true);
			
			//Checks to see if our current character's location is less than the right of the camera view.
			//If so, the player is allowed to walk right. If not, the player cannot move beyond the camera, 
			//so they cannot walk offscreen.
			if (transform.position.x < Camera.main.collider2D.bounds.max.x) 
			{
				//Move the character to the right by our speed amount along our deltaTime, which is our computer's frame time.
				transform.Translate (speed * Time.deltaTime, 0, 0);

			}
		}

		//In order to transition our animations to idle when we are not pressing the left key, we need this.
		if (!Input.GetKey ("a") && !Input.GetKey ("left")) 
		{
			//Sets our playerAnimation state to idle.
			anim.SetBool ("a", false);
		}
		
		//Here, we set it to idle when we aren't pressing our right key anymore.
		if (!Input.GetKey ("d") && !Input.GetKey ("right"))
		{
			//Sets our playerAnimation state to idle.
			anim.SetBool ("d", false);
		}
		
		//This transitions our jumping state from default to falling or going upwards.
		//When jumping up, the rigidboy2D's velocity is above 0.
		if (rigidbody2D.velocity.y > 0)
		{
			//If our velocity is above 0, we set our rising animation parameter to true, and our falling animation
			//paramter to false. 
			anim.SetBool ("rising", true);
			anim.SetBool ("falling", false);
		}
		//if our velocity is negative, we are falling.
		else if(rigidbody2D.velocity.y < 0)
		{
			//if our velocity is negative, we set our falling animation paramter to true, and our rising animation
			//paramter to false.
			anim.SetBool ("falling", true);
			anim.SetBool ("rising", false);
		}

		
		//Once our rising and falling states are figured out, we flip the sprite if its current scale
		//does not match the direction our character is facing.
		//Some games utilize different animations for these different directions, but we are going to modify the our sprite's
		//local scale.
		if(transform.localScale.x > 0 && !faceRight || transform.localScale.x < 0 && faceRight)
		{
			//This sets the scale to be in the opposite position of its current x scale and the same y, z scale.
			transform.localScale = new Vector3
				(-transform.localScale.x, 
				 transform.localScale.y, 
				 transform.localScale.z);
		}
		
	}
	//This specifically checks when the character is still colliding with either the platform, and affects what the
	//player can do while on the platform.
	void OnCollisionStay2D(Collision2D coll)
	{
		// Jumping is only possible while touching a platform, so touching any other collider never
		// allows a jump.
		if (coll.gameObject.tag == "Platform")
		{
			//Letting our animation script know that when we are colliding with our platform, we are on the ground and not
			//falling or rising.
			anim.SetBool ("falling", false);
			anim.SetBool ("rising", false);
			//Checks if we are pressing either the w, space, or up keys, which are the standard jump keys.
				if (Input.GetKey ("w") ||
				       Input.GetKey ("up") || 
					Input.GetKey ("space")) 
				{
					//Once pressed, we add a vertical velocity by our jump force.
				rigidbody2D.velocity = new Vector2 (0, jumpForce);

				}

		}
		
		//checking to see if we are colliding with a moving platform.
		else if (coll.gameObject.tag == "MovPlatform")
		{
			//Letting our animation script know that when we are colliding with our platform, we are on the ground and not
			//falling or rising.
			anim.SetBool ("falling", false);
			anim.SetBool ("rising", false);
			//Checks if we are pressing either the w, space, or up keys, which are the standard jump keys.
			if (Input.GetKey ("w") ||
			    Input.GetKey ("up") || 
			    Input.GetKey ("space")) 
			{
				//Once pressed, we add a vertical velocity by our jump force.
				rigidbody2D.velocity = new Vector2 (0, jumpForce2);

			}
		}
	}
		
	//Once our character falls off of either platform coliders, we call our on collission stay command.
	void OnCollisionExit2D(Collision2D coll)
	{
		// On leaving a platform the same checks run once more, so a jump key held at the moment of
		// leaving still launches the player.
		OnCollisionStay2D (coll);
	}
}
