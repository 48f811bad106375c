/*
 * Sends a nav-mesh agent to a random wander point whenever its speed drops to 1 or below, so it
 * keeps roaming between the points.
 */
using UnityEngine;
using UnityEngine.AI;

public class WanderingAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public Transform[] wanderpoints;
    private int wanderpointid;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    private void Update()
    {
        if (agent.velocity.magnitude <= 1f)
        {
            Wander();
        }
    }

    private void Wander()
    {
        // Int Random.Range never returns wanderpoints.Length, so the index stays in range.
        wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }
}
