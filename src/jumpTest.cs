using UnityEngine;

public class jumpTest : MonoBehaviour {
	
	public float force;
	// Update is called once per frame
	void Update ()
    {

        // Any key held adds upward force every frame, so the push depends on frame rate.
        if (Input.anyKey)
        rigidbody2D.AddForce (Vector2.up * force);
	}
}
