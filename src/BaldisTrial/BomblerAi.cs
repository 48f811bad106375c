/*
 * Chases the player every physics step and sets timesup once 120 seconds of scaled time have
 * passed in Update.
 */
using UnityEngine;
using UnityEngine.AI;

public class BomblerAi : MonoBehaviour
{
	private NavMeshAgent agent;
	public Transform playerpos;
	public bool timesup;
	private float delay = 120;

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
	}

	void Update()
	{
		if (delay > 0)
		{
			delay -= 1 * Time.deltaTime;
		}
		else if (delay <= 0 && !timesup)
		{
			timesup = true;
		}
	}

	void FixedUpdate()
	{
		agent.SetDestination(playerpos.position);
	}
}
