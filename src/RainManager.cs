using UnityEngine;

public class RainManager : MonoBehaviour
{
    //Variables
    ParticleSystem ps;

    //Unity Methods
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        // Sets the rain to emit 100 particles per second.
        ps.emissionRate = 100;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
