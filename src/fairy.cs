using UnityEngine;

public class fairy : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        //Sets the position of the Fairy to the mouse position. It sets y and x to match the Fairy to the mouse math calculations using the camera to world point.
        //We don't care about the Z access for positioning our fairy on our 2D plane.

        //It does this by taking the position of the mouse in pixel location to space and put it in a world position that we can use to place things in the map.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // ScreenToWorldPoint gives back the camera's z, so z is set to 0 to keep the fairy on the
        // gameplay plane.
        mousePos.z = 0;

        //Amount 0 applies to the positonof the object in camera view, which is the Z axis for the two dimensional plane.
        transform.position = new Vector3(mousePos.x, mousePos.y, 0);
    }
}
