/*
 * Refreshes the list of KeysTag objects every frame. If the lookup throws, for example because the
 * tag is undefined, it logs the failure instead of letting the exception escape.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyManager : MonoBehaviour
{
    //Variables
    private List<GameObject> allKeys;
    private GameObject[] keysInScene;

    //Unity Methods
    private void Update(){
        try
        {
            keysInScene = GameObject.FindGameObjectsWithTag("KeysTag");
        }
        catch
        {
            Debug.Log("Exceção");
        }
    }
}
