using UnityEngine;

// script that lets the camera follow our character. 

public class Camera2DFollow : MonoBehaviour 
{
	//IMPORTANT: this script supposes your camera is 
	//registering an orthographic view.


	public Transform target; 	//the target the camera will be following.
								//this should be the player object.
	public float limLeft; 		//left boudary for camera, and the level.
	public float limRight; 		//right boundary for camera.
	public float limTop; 		//top boundary for camera.
	public float limBottom; 	//bottom boundary for camera.

	/// <summary>
	/// These hold the view's half-extents (orthographicSize is half the view's height), and the
	/// camera is kept this far inside each level limit.
	/// </summary>
	private float halfWidth;	//half the width of our camera view shape
	private float halfHeight;	//half the height of our camera view shape
	private float newX;			//x-value for the new camera position
	private float newY;			//y-value for the new camera position

	
	// called at the beginning
	void Start () 
	{
		//calculates the half-width and half-height of the camera
		halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
		halfHeight = Camera.main.orthographicSize;
	}
	
	// is called one per frame
	void Update ()
	{
		// sets the initial position for the camera
		newX = target.transform.position.x;
		newY = target.transform.position.y;
		
		//checks to see if the new camera position is out of bounds.
		//if so it changes the values back to within the screen.
		if (newX < limLeft + halfWidth)
		{
			// Left is checked before right, so if the level is narrower than the view the left
			// limit wins.
			newX = limLeft + halfWidth;
		}
		else if (newX > limRight - halfWidth)
		{
			newX = limRight - halfWidth;
		}
		
		// Top is checked before bottom, so if the level is shorter than the view the top limit
		// wins.
		if (newY > limTop - halfHeight)
		{
			newY = limTop - halfHeight;
		}
		else if (newY < limBottom + halfHeight)
		{
			newY = limBottom + halfHeight;
		}
		
		//applies the new position for the camera, 
		transform.position = new Vector3(newX, newY, -10);
	}
}
