/*
 * Waits chasedelay seconds, then steers a navmesh agent at the player. Touching the player catches
 * them, which pins the agent four units ahead of their facing every frame. The catch lasts until
 * the player, unpaused, clicks on it from under 13 units away.
 */
using UnityEngine;
using UnityEngine.AI;

public class BenAi : MonoBehaviour
{
	private NavMeshAgent agent;
	public float chasedelay = 15;
	private float delay;
	public bool caught;
	public Transform playerpos;

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		delay = chasedelay;
	}

	void Update()
	{
		if (caught)
		{
			agent.Warp(playerpos.position + playerpos.forward * 4);
			if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit) && hit.transform == transform && Vector3.Distance(playerpos.position, transform.position) < 13)
			{
				caught = false;
				delay = chasedelay;
				// Making its own position the destination halts the chase until the fresh wait
				// runs out.
				agent.SetDestination(transform.position);
			}
		}
		else if (delay > 0)
		{
			delay -= 1 * Time.deltaTime;
		}
		else if (delay <= 0)
		{
			agent.SetDestination(playerpos.position);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == "Player" && !caught && delay <= 0)
		{
			caught = true;
		}
	}
}
