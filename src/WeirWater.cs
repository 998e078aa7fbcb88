using UnityEngine;

public class WeirWater : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Rises at 0.1 units per second whatever the frame rate, because it is scaled by
        // deltaTime.
        transform.Translate(0, 0.1f * Time.deltaTime, 0);
    }
}
