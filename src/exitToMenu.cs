/*
 * On click loads mainMenu and resets timeScale to 1, undoing any pause.
 */
using UnityEngine;

public class exitToMenu : MonoBehaviour {
	void OnMouseDown ()
    {

        Application.LoadLevel ("mainMenu");
        Time.timeScale = 1;
	}
}
