/*
 * Handles scene changes for UI buttons, either reloading the active scene or going back to build
 * index 0. While scene 1 is active, holding any key loads scene 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsManager : MonoBehaviour
{
    public void RestartTheScene(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void MenuBack(){
        SceneManager.LoadScene(0);
    }

    private void Update(){
        if(Input.anyKey){
            if(SceneManager.GetActiveScene().buildIndex == 1){
                SceneManager.LoadScene(2);
                Debug.Log("Mizera");
            }
        }
    }
}
