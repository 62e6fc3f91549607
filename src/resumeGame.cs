/*
 * On click destroys the spawned pause menu and restores normal time.
 */
using UnityEngine;

public class resumeGame : MonoBehaviour {

	void OnMouseDown ()
    {
        Destroy(GameObject.Find ("pauseMenu(Clone)"));
			    Time.timeScale = 1;

	}
}
