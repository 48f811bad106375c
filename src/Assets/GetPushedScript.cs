/*
 * Lets outside forces override a NavMeshAgent's own steering. While it overlaps a push projectile,
 * it is driven at that projectile's velocity. Touching a banana peel makes it slide at 1.5 times
 * its current velocity, with the peel carried underneath, until the peel's stopdelay ends or it
 * slows down. Trigger callbacks set the state and the stored velocity, and Update reapplies that
 * velocity every frame so the agent cannot steer away.
 */
using UnityEngine;
using UnityEngine.AI;

public class GetPushedScript : MonoBehaviour
{
    private NavMeshAgent agent;

    public bool gettingpushed;

    public Vector3 projectilevelocity;

    public bool slipping;

    private BananaPeel banana;

    // Start is called before the first frame update
    void Start()
    {
        agent = gameObject.GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gettingpushed)
        {
            agent.velocity = projectilevelocity;
        }

        if (slipping)
        {
            agent.velocity = projectilevelocity;

            if (banana != null)
            {
                // Only x and z follow the agent, so the peel keeps its own height.
                banana.transform.position = new Vector3(transform.position.x, banana.transform.position.y, transform.position.z);
            }

            // The slide ends when the peel's stopdelay has run out or the speed is 10 or less.
            // With the 1.5 factor, a slide started below about 6.7 units/s already begins at 10 or
            // less.
            if (banana.stopdelay <= 0 || agent.velocity.magnitude <= 10)
            {
                slipping = false;
                banana.StopSlipping();
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "PushProjectile")
        {
            // A push cancels any slide in progress and releases the peel before the push velocity
            // takes over.
            if (slipping)
            {
                slipping = false;
                banana.StopSlipping();
            }

            // Refreshed on each physics step of the overlap, so the agent follows the projectile's
            // current velocity rather than its entry velocity.
            projectilevelocity = other.GetComponent<Rigidbody>().velocity;
            gettingpushed = true;
        }
        else if (other.tag == "BananaPeel" && !slipping)
        {
            if(!slipping)
            {
                banana = other.GetComponent<BananaPeel>();
                banana.StartSlipping();
                banana.transform.position = new Vector3(transform.position.x, banana.transform.position.y, transform.position.z);

                slipping = true;
                // The slide velocity is sampled once at contact and then held. For example, an
                // agent moving at 8 units/s slides at 12.
                projectilevelocity = agent.velocity * 1.5f;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PushProjectile")
        {
            // Leaving the projectile hands movement back to the agent. projectilevelocity keeps
            // its last value until the next push or slide.
            gettingpushed = false;
        }
    }
}
