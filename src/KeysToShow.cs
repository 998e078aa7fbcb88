/*
 * Runs the main round by spawning random key prefabs into two slots, tracked by busyOne and
 * busyTwo, every 2.5 to 4.5 seconds until game over. Each frame Update shows the score and checks
 * non-mouse presses in VerifyRight. A hit frees its slot, adds 2 and raises the water plane. A
 * miss sets the "GO" animator flag on the first villager under father and schedules that
 * villager's destruction. Static flags share state with KeyScript, ADDALL, GameManager,
 * GreenManager and NewPlaceIns. Game over comes when no villagers remain, and end is set when the
 * percentage reaches 100.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeysToShow : MonoBehaviour
{
    //Variables
    public List<GameObject> keys;
    public List<Sprite> keysSprites;
    private List<GameObject> newKeys;
    public static bool changePosition = false;
    public Transform instanPositionOne;
    public Transform instanPositionTwo;
    private GameObject keySelected;
    /// <summary>
    /// Static, so KeyScript can tell whether a timed-out key held slot one. Any other key is
    /// treated as slot two.
    /// </summary>
    public static GameObject keyInGameOne;
    private GameObject keyInGameTwo;
    private GameObject exist;
    private GameObject keySelectedSprite;
    private int scorePont;
    public Text scoreText;
    public static bool gameOverShow;
    public static float percentageTotalWeir;
    /// <summary>
    /// Cleared by VerifyRight on a hit and by KeyScript on a timeout, which lets SendKey reuse the
    /// slot.
    /// </summary>
    public static bool busyOne;
    public static bool busyTwo;
    private int wrong;
    public static bool youWrong;
    /// <summary>
    /// Set once a hit brings the percentage to 100 or more. GameManager then shows the result
    /// panel.
    /// </summary>
    public static bool end;
    private Animator anim;
    public Transform father;
    public GameObject waterPlane;

    //Unity Methods
    private void Awake(){
        // Statics survive a scene reload, so a restart would otherwise begin with the old flags
        // and score.
        gameOverShow = false;
        percentageTotalWeir = 0f;
        end = false;
        busyOne = false;
        busyTwo = false;
    }

    private void Start(){
        SendKey();
    }

    private void SendKey(){
        if(!gameOverShow){
            GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");

            // Slot one is filled whenever busyOne is false, otherwise slot two. With one key left
            // in slot two, the next key goes to slot one.
            if(keysOnScreen.Length < 2){
                if(!busyOne){
                    keySelected = keys[Random.Range(0, keys.Count)];
                    keyInGameOne = Instantiate(keySelected, instanPositionOne.position, Quaternion.Euler(40, 0, 0));
                    keyInGameOne.transform.parent = transform;
                    busyOne = true;
                    Debug.Log("First");
                }else{
                    keySelected = keys[Random.Range(0, keys.Count)];
                    keyInGameTwo = Instantiate(keySelected, instanPositionTwo.position, Quaternion.Euler(40, 0, 0));
                    keyInGameTwo.transform.parent = transform;

                    busyTwo = true;
                    Debug.Log("Second");
                }
            }

            // The float overload of Random.Range includes both ends, so calls repeat every 2.5 to
            // 4.5 seconds until game over.
            Invoke("SendKey", Random.Range(2.5f, 4.5f));

        } else {
            // After game over, every tagged key is destroyed and nothing is rescheduled.
            GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");
            for (int i = 0; i < keysOnScreen.Length; i++)
            {
                    Destroy(keysOnScreen[i]);
            }
        }    
    }
    
    private void Update(){
        // Shows the raw value, so six hits display "Score: 12%".
        scoreText.text = "Score: " + percentageTotalWeir + "%" ;

        if(keyInGameTwo == null && keyInGameOne == null){
            // No key on screen, so there is nothing to verify; the checks below still run.
        }else if(Input.anyKeyDown && !Input.GetMouseButton(0) && !Input.GetMouseButton(1)){
            VerifyRight();

        }

        GameObject[] indi = GameObject.FindGameObjectsWithTag("Indios");
        // Children destroyed with a delay still count until they are removed. Game over therefore
        // follows the last collapse by about the 4-second delay.
        if(father.childCount == 0 || indi.Length == 0){
            Debug.Log("Tá vindo aqui não, ainda tem algum filho nesse cacete");
            gameOverShow = true;
        }

        // Handles a timeout from KeyScript by collapsing the first villager, moved last so the next
        // miss takes one still standing; ADDALL, which updates after this, counts the miss and
        // clears the flag.
        if(youWrong && father.childCount > 0){
            anim = father.GetChild(0).GetComponent<Animator>();
            anim.SetBool("GO", true);
            Destroy(father.GetChild(0).gameObject, 4f);
            father.GetChild(0).SetAsLastSibling();
        }
    }

    private void VerifyRight(){
        GameObject[] keysOnScreen = GameObject.FindGameObjectsWithTag("KeysTag");
        bool hit = false;

        for (int i = 0; i < keysOnScreen.Length; i++)
        {
            // The name match relies on Instantiate appending "(Clone)". Several characters typed
            // in one frame match no key and count as a miss.
            string pressedKey = Input.inputString + "(Clone)";
            Debug.Log("I: " + i + " NameKey: " + pressedKey + " Input: " + Input.inputString);
            if(pressedKey.Equals(keysOnScreen[i].name)){
                hit = true;
                // Frees the slot that held the matched key.
                if(keysOnScreen[i] == keyInGameOne){
                    busyOne = false;
                } else{
                    busyTwo = false;
                }
                // Each hit adds 2, so 50 hits reach 100. Going from 98 to 100 sets end without
                // moving the water, while every hit below 100 raises it by 0.3 units.
                percentageTotalWeir += 2;
                Destroy(keysOnScreen[i]);
                if(percentageTotalWeir < 100){
                    waterPlane.transform.position = new Vector2(waterPlane.transform.position.x ,waterPlane.transform.position.y + 0.3f);
                    Debug.Log("Percentage: " + percentageTotalWeir);
                } else {
                    end = true;
                }
            }
            Debug.Log("FatherSum: " + father.childCount);
        }
        // A press that matches no key on screen collapses one villager, moved last like a timeout's.
        if(!hit && father.childCount > 0){
            anim = father.GetChild(0).GetComponent<Animator>();
            anim.SetBool("GO", true);
            Destroy(father.GetChild(0).gameObject, 4f);
            father.GetChild(0).SetAsLastSibling();
        }
    }
}
