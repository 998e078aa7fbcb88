/*
 * Spawns random key prefabs at instanPosition as children of this object and scores typed
 * characters against them. SendKey spawns a key while fewer than two tagged keys exist, then
 * schedules itself again. Update redraws the score and passes each non-mouse key press to
 * VerifyRight. A match destroys the key and adds 1 to the static percentage. Three unmatched
 * presses set gameOverShow, and the next SendKey then clears every tagged key. Static fields are
 * reset in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTheKey : MonoBehaviour
{
    //Variables
    public List<GameObject> keys;
    private List<GameObject> newKeys;
    public static bool changePosition = false;
    public Transform instanPosition;
    private GameObject keySelected;
    private GameObject keyInGame;
    private GameObject exist;
    private int scorePont;
    public Text scoreText;
    /// <summary>
    /// Static, so the value is shared across instances and outlives a scene reload.
    /// </summary>
    public static bool gameOverShow;
    public static float percentageTotalWeir;
    private int wrong;

    //Unity Methods
    private void Awake(){
        // Statics keep their values when the scene reloads, so a restart needs this reset.
        gameOverShow = false;
        percentageTotalWeir = 0f;
    }

    private void Start(){
        SendKey();
    }

    //Methods
    private void IsNew(){
        // Picks a random prefab and looks up a live copy by the "(Clone)" suffix that Instantiate
        // adds to names.
        keySelected = keys[Random.Range(0, keys.Count)];
        exist = GameObject.Find(keySelected.name + "(Clone)");
    }

    private void SendKey(){
        if(!gameOverShow){
            // NewPlaceIns watches this KeysToShow flag and moves its object once per raise.
            KeysToShow.changePosition = true;
            keySelected = keys[Random.Range(0, keys.Count)];
            GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");

            // exist is assigned only by IsNew and by this branch. While it stays null, a key
            // spawns whenever fewer than two tagged keys are on screen.
            if(exist != null){
                keySelected = keys[Random.Range(0, keys.Count)];
                exist = GameObject.Find(keySelected.name + "(Clone)");
            } else if(keysOnScreen.Length < 2) {
                keyInGame = Instantiate(keySelected, instanPosition.position, Quaternion.identity);
                keyInGame.transform.parent = transform;
                // The int overload of Random.Range excludes its maximum, so the next spawn comes
                // after 2 or 3 seconds. Only this branch schedules another call.
                Invoke("SendKey", Random.Range(2, 4));
            }
        } else {
            // After game over, every tagged key is destroyed and no further call is scheduled.
            GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");
            for (int i = 0; i < keysOnScreen.Length; i++)
            {
                    Destroy(keysOnScreen[i]);
            }
        }    
    }
    
    private void Update(){
        // Rounds the percentage for display, so 2.6 shows as "Score: 3%".
        scoreText.text = "Score: " + Mathf.RoundToInt(percentageTotalWeir) + "%" ;

        if(keyInGame == null){
            return;
        }else if(Input.anyKeyDown && !Input.GetMouseButton(0) && !Input.GetMouseButton(1)){
            VerifyRight();

        } else {
            return;
        }
    }

    private void VerifyRight(){
        GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");
        bool hit = false;

        foreach (GameObject k in keysOnScreen)
        {
            // Typing "a" gives "a(Clone)", which matches an instance of a prefab named "a". If
            // several characters arrive in one frame, the joined string matches nothing.
            string pressedKey = Input.inputString + "(Clone)";
            Debug.Log("I: " + k.name + " NameKey: " + pressedKey + " Input: " + Input.inputString);
            if(pressedKey.Equals(k.name)){
                hit = true;
                percentageTotalWeir += 1;
                Destroy(k);
            }
        }
        // A press that matches no key on screen counts as one wrong guess.
        if(!hit){
            wrong++;
            // The test is equality, so game over is set only on the third miss. The flag then
            // stays set.
            if(wrong == 3){
                gameOverShow = true;
            }
        }
    }

    /// <summary>
    /// Destroys the first child when its name equals the raw typed text, with no clone suffix
    /// added. Otherwise it calls VerifyFinal, which compares the raw text against every tagged key
    /// and adds 1 per match.
    /// </summary>
    private void VerifyFirst(){
        Debug.Log("First: " +transform.GetChild(0).name);
        //VERIFICA SE A TECLA CORRESPONDE A PRIMEIRA TECLA.
        if(Input.inputString.Equals(transform.GetChild(0).name)){
            Destroy(transform.GetChild(0).gameObject);

            Debug.Log("Destruiu só o primeiro.");
        } else{
            VerifyFinal();
        }
    }

    private void VerifyFinal(){
        GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");

        foreach (GameObject k in keysOnScreen)
        {
            if(Input.inputString.Equals(k.name)){
                Debug.Log("Destruiu todos.");
                percentageTotalWeir += 1;
                Destroy(k);
            }
        }
    }
}
