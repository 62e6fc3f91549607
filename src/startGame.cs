/*
 * Spawns the gameController prefab unless an object named gameController(Clone) already exists.
 */
using UnityEngine;

public class startGame : MonoBehaviour
{

    public GameObject gameController;
    
	void Start ()
    {
        if (!GameObject.Find ("gameController(Clone)"))
        Instantiate (gameController);
        
    }
    
}
