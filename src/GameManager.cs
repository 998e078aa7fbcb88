/*
 * Turns on the end panel once KeysToShow reports game over or a full weir. It shows the win
 * message when the percentage is at least 75 and the loss message otherwise, for example "Game
 * Over" at 74. The texts are rewritten every frame while either flag stays set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    //Variables
    public GameObject panelOfGameOver;
    public Text textEnd;
    public Text resultText;

    //Unity Methods
    private void Update(){
        if(KeysToShow.gameOverShow || KeysToShow.end){
            panelOfGameOver.SetActive(true);
            if(KeysToShow.percentageTotalWeir >= 75){
                resultText.text = "Parabéns!!";
                textEnd.text = "A cacimba atingiu " + KeysToShow.percentageTotalWeir + "% de sua capacidade total.";
            } else {
                resultText.text = "Game Over";
                textEnd.text = "A cacimba atingiu apenas " + KeysToShow.percentageTotalWeir + "% de sua capacidade total.";
            }
        }
    }
}
