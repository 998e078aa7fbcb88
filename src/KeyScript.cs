using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyScript : MonoBehaviour
{
    //Unity Methods
    private void Start(){
        // Each key lives for 3 seconds before it times out.
        StartCoroutine("InScreen", 3);
    }
    //Methods
    IEnumerator InScreen(int timeInGame){
        yield return new WaitForSeconds(timeInGame);

        Destroy(gameObject);
        // A timeout always counts as a miss and frees the slot the key was in.
        if(gameObject == KeysToShow.keyInGameOne){
            KeysToShow.youWrong = true;
            KeysToShow.busyOne = false;
        } else {
            KeysToShow.youWrong = true;
            KeysToShow.busyTwo = false;
        }
    }
}
