/*
 * When the player touches this object, loads the next scene by build index, wrapping to scene 0
 * after the last.
 */
using UnityEngine;

public class nextLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // With 4 scenes, index 3 fails this test and wraps to 0.
            if (Application.loadedLevel < Application.levelCount - 1)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Application.LoadLevel(0);
            }
        }

    }
}
