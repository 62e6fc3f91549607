/*
 * Moves the platform to and fro between its start point and a point distance away on one axis
 * chosen by direction. It flips the sign of speed at either end. Anything touching it becomes its
 * child so it rides along.
 */
using UnityEngine;

public class cs_platformmov : MonoBehaviour
{

    public float distance;
    public int direction;
    public int speed;


    /// <summary>
    /// Captured once in Start; every end check in Update measures from this point.
    /// </summary>
    Vector3 startpos;

    // Use this for initialization
    void Start()
    {
        startpos = transform.position;

        Debug.Log("Platformmov: Direction 0 will go Up.");
        Debug.Log("Platofrmmove: Direction 1 will go Right.");
        Debug.Log("Platofrmmove: Direction 2 will go Down.");
        Debug.Log("Platofrmmove: Direction 3 will go Left.");

        Debug.Log("The Direction is " + direction);
    }

    // Update is called once per frame

    void Update()
    {
        // Case 0 with distance 2 from start y 5: the platform rises until y passes 7, speed is
        // negated, it sinks until y drops below 5, then flips again. The check runs before the
        // move, so each end can be overshot by one frame's step.
        switch (direction)
        {
            case 0:
                //code for up-down
                if (transform.position.y > startpos.y + distance || (transform.position.y < startpos.y))
                        
                    speed = -speed;

                transform.position += new Vector3(0, speed * Time.deltaTime, 0);

                break;

            case 1:
                //code for left right
                if (transform.position.x > startpos.x + distance || (transform.position.x < startpos.x))
                    speed = -speed;

                transform.Translate(speed * Time.deltaTime, 0, 0);

                break;

            case 2:
                //code for down-up
                if (transform.position.y < startpos.y - distance || (transform.position.y > startpos.y))
                        
                    speed = -speed;

                transform.Translate(0, -speed * Time.deltaTime, 0);

                break;

            case 3:
                //code for right-left
                if (transform.position.x < startpos.x - distance || (transform.position.x > startpos.x))
                        
                    speed = -speed;

                transform.Translate(-speed * Time.deltaTime, 0, 0);

                break;

            default:

                Debug.LogError("Enter a value between 0 and 3!");

                break;

                       
        }
    }


    void OnCollisionStay2D(Collision2D coll)
    {
		// Parenting makes the touching object follow the platform's motion; OnCollisionExit2D
		// clears the parent again when contact ends.
		coll.gameObject.transform.parent = transform;

    }

    void OnCollisionExit2D(Collision2D coll)
    {
		coll.gameObject.transform.parent = null;

    }
}
