/*
 * Fades the sprite out as the fairy comes closer, and makes it fully opaque again when the fairy
 * leaves.
 */
using UnityEngine;

public class symbolDisapp : MonoBehaviour {
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Fairy")
        {
            // Alpha is distance over radius: at distance 0.5 with radius 2, alpha is 0.25.
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, ((Vector3.Distance(transform.position, other.transform.position)) / other.GetComponent<CircleCollider2D>().radius));
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Fairy")
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }

    }
}
