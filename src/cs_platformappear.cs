using UnityEngine;

/// <summary>
/// Shows this platform's renderer the first time the player collides with it.
/// </summary>
public class cs_platformappear : MonoBehaviour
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
            gameObject.renderer.enabled = true;
        }
    }
}
