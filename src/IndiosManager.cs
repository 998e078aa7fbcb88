using UnityEngine;

public class IndiosManager : MonoBehaviour
{
    //Variables
    private Animator anim;
    public Transform father;

    // Start is called before the first frame update
    private void Start(){
    
    }

    //Methods
    public void Die(){
        // Always acts on the first child, so repeated calls collapse villagers in sibling order.
        Debug.Log("Aqui: " + father.GetChild(0).name);
        anim = father.GetChild(0).GetComponent<Animator>();
        anim.SetBool("GO", true);
        // The 2.5 second delay lets the "GO" animation play before the villager is removed.
        Destroy(father.GetChild(0).gameObject, 2.5f);
    }
}
