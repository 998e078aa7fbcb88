/*
 * Replaces dry trees under this object with newTree copies, one at a time, once the shared
 * percentage passes 20. Each new tree is parented to fatherOfTree.
 */
using UnityEngine;

public class GreenManager : MonoBehaviour
{
    //Variables
    public GameObject newTree;
    private GameObject instanTree;
    private Transform positionToInstan;
    public Transform fatherOfTree;

    // Start is called before the first frame update
    private void Start(){
        SwapDryTree();
    }

    //Methods
    private void SwapDryTree(){
        // Polls every 2 seconds until the first child is tagged DryTree and the score exceeds 20.
        // After a swap it waits 4 seconds instead.
        if(transform.childCount > 0 && transform.GetChild(0).tag.Equals("DryTree") && KeysToShow.percentageTotalWeir > 20){
            instanTree = Instantiate(newTree, transform.GetChild(0).position, Quaternion.Euler(270, 0, 0));
            instanTree.transform.parent = fatherOfTree;
            // Destroy takes effect at the end of the frame, so the next check sees the following
            // dry tree as child 0.
            Destroy(transform.GetChild(0).gameObject);
            Invoke("SwapDryTree", 4f);
        } else {
            Invoke("SwapDryTree", 2f);
        }
    }
}
