/*
 * Shows a pause menu through the immediate-mode GUI. Escape sets the pause flag. While the flag is
 * set, time is frozen and labels offer keys to continue, restart or exit, and each of those keys
 * sets Time.timeScale back to 1 before it acts.
 */
using UnityEngine;

[System.Serializable]
public class Pause : MonoBehaviour
{

public GUISkin skin;
public bool pause;
 public EnemCol enemyCollection;


    
   
    // Use this for initialization
    public virtual void Start()
    {
        pause = false;
    }
    
    public virtual void OnGUI()
    {
        GUI.skin = skin;
        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            pause = true;
            }
            
            if (pause == true) {
                // A timeScale of 0 stops physics and scaled time, and it carries across scene
                // loads, so every way out of the menu must restore it.
                Time.timeScale = 0;
                GUI.Label (new Rect(Screen.width / 2, Screen.height / 2, 500f, 50f), "Press E to Continue");
                
                if (Input.GetKeyDown(KeyCode.E)) {
                    Time.timeScale = 1;
                    pause = false;
                    }
                    
                    
                    GUI.Label (new Rect(Screen.width / 2, Screen.height / 2 + 60, 500f, 50f), "Press R to Restart");
                    
                    if (Input.GetKeyDown(KeyCode.R)) {
                        Time.timeScale = 1;
                        pause = false;
                        // Reloads the level that is currently loaded, which restarts it from its
                        // initial state.
                        Application.LoadLevel(Application.loadedLevel);
                        }
                        
                        
                        GUI.Label (new Rect(Screen.width / 2, Screen.height / 2 + 120, 500f, 50f), "Press T to Exit");
                       
                        if (Input.GetKeyDown(KeyCode.T)) {
                        // Saves the value of enemyCollection.enCol to PlayerPrefs under the key
                        // "en" before the application quits.
                        PlayerPrefs.SetInt("en", enemyCollection.enCol);
                            Time.timeScale = 1;
                            pause = false;
                         
							Application.Quit();
                            }
                        
                                            
        }
    }
    public virtual void  Main (){}
}
