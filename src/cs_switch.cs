using UnityEngine;

/// <summary>
/// Turns on the assigned platform when the player enters; it is never turned back off.
/// </summary>
public class cs_switch : MonoBehaviour
{
    public GameObject PlatformToActivate;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlatformToActivate.gameObject.SetActive(true);
        }
    }
}
