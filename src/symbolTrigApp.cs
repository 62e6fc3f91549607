/*
 * Shows this object's renderer once the player enters its trigger.
 */
using UnityEngine;

public class symbolTrigApp : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameObject.renderer.enabled = true;
        }

    }
}
