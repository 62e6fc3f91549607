using UnityEngine;

/// <summary>
/// Moves each background layer against the camera's horizontal motion, scaled by how far the layer
/// sits behind it on z.
/// </summary>
public class Parallax : MonoBehaviour 
{
	public Transform[] backgrounds; // the array of backgrounds for parallax scrolling
	private float[] ParallaxScaling; // the proportion of the cameras movement to move the backgrounds by
	public float smoothing = 1f; // how smooth the parallax is going to be. Make sure to set this above 0.
	public Transform cam; // the camera's position (the position the layers should parallax against)
	private Vector3 PreviousCamPos; // the position of the camera in the previous frame
	private float parallax;

	void Awake () 
	{
	}
	void Start () 
	{
		PreviousCamPos = cam.position; // represents the starting position inside of the camera
		parallax = 0; // set sme value for what the parallax is for the backgrounds
		ParallaxScaling = new float[backgrounds.Length]; // Setup the scaling value array

		for (int i = 0; i < backgrounds.Length; i++)
		{
			// A layer at z = 5 gets a scale of -5, and one at z = -2 gets 2; layers at z = 0 never
			// move.
			ParallaxScaling[i] = backgrounds[i].position.z * -1; // assign a scale value for each of the background layers to match their z positions
		}
	}


	//the speed of parallax depemds on the z axis in the background layers
	void Update () 
	{
		//for each background
		for (int i = 0; i < backgrounds.Length; i++)  
		{
			//the parallax is the opposite of the camera movement because the previous frame multiplied by the scale
			float Parallax = (PreviousCamPos.x - cam.position.x) * ParallaxScaling[i]; // create a parallax placeholder value
			Debug.Log(PreviousCamPos.x - cam.position.x);
			Debug.Log(PreviousCamPos.x - cam.position.x);

			// With the camera moving +0.1 and a scale of 2, the target shifts by -0.2.
			float BackgroundTargetPosition = backgrounds[i].position.x + Parallax; // Calculate the new position for all of the camera layers
			// create a target position which is the backgrounds positions change plus the parallax multiple to move the background layers
			// with the speed of the parallax scale (z) plus the normal camera movement speed
			Vector3 TargetPosition = new Vector3(BackgroundTargetPosition, backgrounds[i].position.y , backgrounds[i].position.z); // creates an x placeholder that applies the parallax to autoscroll
			//creates a vector3 placeholder for the x,y,z sets the x to the x position, plus whatever our parallax equals, and the others are still the same until we set them in the next lines

			backgrounds[i].position = Vector3.Lerp (backgrounds[i].position, TargetPosition, smoothing * Time.deltaTime); // fade between current background position and target position using lerp
			// set the bg position to the current position moved towards the target position linearly by a certain amount with the smoothing*deltatime calculations to dictate how long the transition takes to fade.

		}

		// This must run after the loop, so every layer measures against the same previous
		// position.
		PreviousCamPos = cam.position; // remember the camera position for the next frame
	}
}
