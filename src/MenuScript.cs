/*
 * Handles the menu buttons: play loads build index 1, which ButtonsManager advances to scene 2 on
 * any key, and the credits panel is shown or hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public GameObject creditsScreen;

    public void PlayGame(){
        SceneManager.LoadScene(1);
    }

    public void Credits(){
        creditsScreen.SetActive(true);
    }

    public void BackMenu(){
        creditsScreen.SetActive(false);
    }
}
