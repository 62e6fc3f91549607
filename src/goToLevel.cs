using UnityEngine;

public class goToLevel : MonoBehaviour {
    //choose level (whatever level select we have) loads next level number as lvl
    public int lvl;

	void OnMouseDown ()
    {
        Application.LoadLevel (lvl);
        // Unpauses, because the level may have been chosen after a pause.
        Time.timeScale = 1;
	}
}
