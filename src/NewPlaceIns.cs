/*
 * Moves this object to a random spot with x between -7 and 7 and y between -4 and 4 whenever
 * KeysToShow.changePosition is raised. It then lowers the flag, so each raise causes one move.
 */
using UnityEngine;

public class NewPlaceIns : MonoBehaviour
{
    //Variables
    public Transform instanPlace;

    //Unity Methods
    private void Update(){
        if(KeysToShow.changePosition){
            ChangePlace();
            KeysToShow.changePosition = false;
        }
    }

    //Methods
    private void ChangePlace(){
        transform.position = new Vector2(Random.Range(-7f, 7f), Random.Range(-4f, 4f));
    }
}
