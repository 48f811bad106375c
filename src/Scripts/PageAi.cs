/*
 * A page that heads to one random wander point when it spawns. When the player clicks it from
 * within 13 units, it clears the PurplyAiOld waiting flag and destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;

public class PageAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public PurplyAiOld purplo;
    public Transform playerpos;
    public Transform[] wanderpoints;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
    }

    private void Update()
    {
        // Same screen-centre click test as the computers; pausing blocks it.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out var hit) && hit.transform == transform && Vector3.Distance(playerpos.position, transform.position) < 13)
        {
            // Clearing waitingforcollection stops PurplyAiOld's 60-second timer, so it does not
            // turn angry over this page.
            purplo.waitingforcollection = false;
            Destroy(gameObject);
        }
    }
}
