/*
 * Chases the player at runspeed while a ray cast from two units above the agent first hits a
 * collider tagged Player. Otherwise it walks at walkspeed to a random wander point, choosing a new
 * one once it has nearly stopped or has just left a chase.
 */
using UnityEngine;
using UnityEngine.AI;

public class BglombAi : MonoBehaviour
{
	private NavMeshAgent agent;
	public float walkspeed = 20;
	public float runspeed = 40;
	public Transform playerpos;
	public Transform[] wanderpoints;
	private int wanderpointid;

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
	}

	void FixedUpdate()
	{
		Vector3 rayDirection = playerpos.position - transform.position;
		if (Physics.Raycast(transform.position + (Vector3.up * 2), rayDirection, out RaycastHit hit, Mathf.Infinity, 0b0000_0011_0000_0001, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player")
		{
			agent.speed = runspeed;
			agent.SetDestination(playerpos.position);
		}
		else if (agent.velocity.magnitude <= 1 || agent.speed != walkspeed)
		{
			agent.speed = walkspeed;
			Wander();
		}
	}

	void Wander()
	{
		// Random.Range with int bounds excludes the upper one, so the index stays inside
		// wanderpoints.
		wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
		agent.SetDestination(wanderpoints[wanderpointid].position);
	}
}
