/*
 * Loads a scene by name, and restores normal time when the main menu starts after a frozen game
 * over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour
{
    //For switching scenes
    private void Start()
    {
        if(SceneManager.GetActiveScene().name == "Main Menu"){
            Time.timeScale = 1f;
        }
    }

    public void switchScene(string scene){
        SceneManager.LoadScene(scene);
    }
}
