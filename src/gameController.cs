using UnityEngine;

public class gameController : MonoBehaviour {
    public GameObject pauseMenuPrefab;
    
	
	void Start () {
        // Keeps this controller alive across scene loads; startGame only spawns it when no clone
        // exists.
        DontDestroyOnLoad(this);
	}
	
	
    void Update()
    {

        if (Input.GetKeyDown("escape"))
        {
            //below, we try to find a menu that has already been instantiated. this allows us to resume game
            GameObject pauseMenuInstance = GameObject.Find("pauseMenu(Clone)");
            if (pauseMenuInstance)
            {
                // Escape toggles: an open pause menu is closed and time resumes, and no new menu
                // opens on the same press.
                Destroy(pauseMenuInstance);
                Time.timeScale = 1;
            }
            
            //the first part of my pause menu condition. if the current scene is not the start screen or the level select screen, proceed.
            else if (Application.loadedLevelName != "mainMenu" && Application.loadedLevelName != "levelSelect")
            {
            Time.timeScale = 0;
            Instantiate (pauseMenuPrefab);

            }
            
        }
    }
}
