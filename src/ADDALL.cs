/*
 * Counts misses signalled through the shared KeysToShow.youWrong flag, clearing the flag so each
 * signal is counted once.
 */
using UnityEngine;

public class ADDALL : MonoBehaviour
{
    private int misses;

    //Unity Methods
    private void Update(){
        if(KeysToShow.youWrong){
            misses++;
            KeysToShow.youWrong = false;
            Debug.Log("W: " + misses);
        }
    }
}
