/*
 * Walks a NavMeshAgent around a loop of waypoints. It first heads for points[1]. Entering a
 * trigger tagged "Point" sends it to points[1], "PointN" sends it to points[N+1], and "Point8"
 * wraps back to points[0].
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Profiling;

public class NavMeshManager : MonoBehaviour
{
    //Variables
    public Transform[] points;
    private NavMeshAgent agent;
    private Animator anim;
    
    //Unity Methods
    void Start()
    {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        // Starts at the same target that a "Point" trigger gives.
        agent.SetDestination(points[1].position);
    }

    // Update is called once per frame
    void Update()
    {
        // Sets the global profiler sample cap, repeated each frame.
        Profiler.maxNumberOfSamplesPerFrame = 100;
    }

    /// <summary>
    /// Unity raises this only when one side has a trigger collider and a Rigidbody. Entering
    /// "Point3" retargets the agent to points[4], and colliders with other tags are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider col){
        if(col.gameObject.tag.Equals("Point")){
            agent.SetDestination(points[1].position);
        }
        else if(col.gameObject.tag.Equals("Point1")){
            agent.SetDestination(points[2].position);
        }
        else if(col.gameObject.tag.Equals("Point2")){
            agent.SetDestination(points[3].position);
        }
        else if(col.gameObject.tag.Equals("Point3")){
            agent.SetDestination(points[4].position);
        }
        else if(col.gameObject.tag.Equals("Point4")){
            agent.SetDestination(points[5].position);
        }
        else if(col.gameObject.tag.Equals("Point5")){
            agent.SetDestination(points[6].position);
        }
        else if(col.gameObject.tag.Equals("Point6")){
            agent.SetDestination(points[7].position);
        }
        else if(col.gameObject.tag.Equals("Point7")){
            agent.SetDestination(points[8].position);
        }
        else if(col.gameObject.tag.Equals("Point8")){
            agent.SetDestination(points[0].position);
        }
    }
}
