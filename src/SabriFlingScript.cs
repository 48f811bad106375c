/*
 * When this object touches an unfrozen Sabri-tagged agent moving faster than 10, it stores 1.5
 * times that agent's velocity. For the next 1.5 seconds its own agent is driven at that velocity.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class SabriFlingScript : MonoBehaviour
{
    
    NavMeshAgent agent;
    public bool gettingflung;
    float flingdelay;
    public Vector3 sabrivelocity;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
      
    }

    void Update()
    {
        // With timeScale 0 both the override and the countdown stop, so a pause does not use up
        // the fling.
        if (gettingflung && Time.timeScale != 0)
        {
            agent.velocity = sabrivelocity;
            flingdelay -= 1*Time.deltaTime;
            if (flingdelay <= 0)
            {
                gettingflung = false;
            }
            
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Sabri")
        {
            if (!other.GetComponent<SabriAi>().frozen && other.GetComponent<NavMeshAgent>().velocity.magnitude > 10)
            {
                // Staying in contact keeps resetting this, so the fling ends 1.5 seconds after the
                // last fast contact.
                flingdelay = 1.5f;
                sabrivelocity = other.GetComponent<NavMeshAgent>().velocity * 1.5f;
                gettingflung = true;
            }
        }

    }
}
