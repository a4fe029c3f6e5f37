/*
 * Runs a keyboard character and map picker for VS mode. Start sets both players and the map to
 * value 1, tells GameplayController the scene is VSMode and starts the menu music. Each key press
 * in Update advances one choice and pushes it to GameplayController at once, so the controller
 * always holds the current picks, and OnGUI draws them every frame.
 */
using UnityEngine;

public class vsCharSelect : MonoBehaviour {
    /// <summary>
    /// Kept as ints so they can be incremented, wrapped and cast to PlayerSelect or MapSelect.
    /// </summary>
    int p1Select, p2Select,map;

    // Use this for initialization
    void Start () {
        p1Select = 1;
        p2Select = 1;
        map = 1;
        GameplayController.instance.SetMap((MapSelect)map);
        GameplayController.instance.SetSceneSelect(SceneSelect.VSMode);

        GameplayController.instance.SetP1Type((PlayerSelect)p1Select);
        GameplayController.instance.SetP2Type((PlayerSelect)p2Select);
        SoundManager.instance.menuMusic.Play();
	}
	
	// Update is called once per frame
	void Update () {
        // W cycles player 1 through values 1 to 5, wrapping 5 back to 1; UpArrow does the same for
        // player 2.
        if (Input.GetKeyDown(KeyCode.W))
        {
            p1Select++;
            if (p1Select > 5) {
                p1Select = 1;
            }
            GameplayController.instance.SetP1Type((PlayerSelect)p1Select);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            p2Select++;
            if (p2Select > 5)
            {
                p2Select = 1;
            }
            GameplayController.instance.SetP2Type((PlayerSelect)p2Select);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // The 1 key toggles the map between values 1 and 2.
            map++;
            if (map > 2) {
                map = 1;
            }
            GameplayController.instance.SetMap((MapSelect)map);
        }

    }
    private void OnGUI()
    {
        GUI.backgroundColor = new Color(255, 255, 255);
        GUI.Box(new Rect(Screen.width / 3f, Screen.height / 4, 500, 50), "CharSelect press space to Proceed.\n w and uparrow to change chars. \n 1 key to change level.");
        // Casting to the enum prints the member name where one is defined for the value, otherwise
        // the number.
        GUI.Box(new Rect(Screen.width / 3f + 100, Screen.height / 4 + 50, 100, 50), "P1: " + (PlayerSelect)p1Select);
        GUI.Box(new Rect(Screen.width / 3f + 200, Screen.height / 4 + 50, 100, 50), "P2: " + (PlayerSelect)p2Select);
        GUI.Box(new Rect(Screen.width / 3f + 300, Screen.height / 4 + 50, 100, 50), "Map: " + (MapSelect)map);

    }
}
