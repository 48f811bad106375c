/*
 * Spawned runner that chases the player on the NavMesh until it touches the player or one of the
 * named walls. It then shows particles instead of its sprite, moves its capsule collider's center
 * up 15 units, and destroys itself three seconds later.
 */
using UnityEngine.AI;
using UnityEngine;

public class GlitchMan : MonoBehaviour {
    NavMeshAgent agent;
    public Transform player;
    public GameObject particles;
    public GameObject sprite;
    public CapsuleCollider collision;
    private float despawndelay;
    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
    }
    void Update ()
    {
        if (!particles.activeSelf)
        {
            agent.SetDestination(player.position);
        }
        else if (particles.activeSelf)
        {
            despawndelay -= 1 * Time.deltaTime;
            if (despawndelay <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Wall" || other.name == "Wall (1)" || other.name == "Wall (4)" || other.name == "Player")
        {
            despawndelay = 3f;
            particles.SetActive(true);
            sprite.SetActive(false);
            collision.center = new Vector3(0f, 15f, 0f);
        }
    }
}
