using UnityEngine;

public class ADDALL : MonoBehaviour
{
    private int w;

    //Unity Methods
    private void Update(){
        // Counts each miss or timeout flag once, then clears it so one event is counted only once.
        if(KeysToShow.youWrong){
            w++;
            KeysToShow.youWrong = false;
            Debug.Log("W: " + w);
        }
    }
}
