/*
 * Wanders a nav-mesh agent around the rectangle x −445 to −155, z 150 to 440, picking a random
 * point whenever it nearly stops. After Becomebladlo it also retargets every 2–7 s, avoids points
 * near the player while gaining speed, and can be clicked at close range to call mc.Stop().
 */
using UnityEngine;
using UnityEngine.AI;

public class FindbladloCharacter : MonoBehaviour
{
    public NavMeshAgent agent;
    Camera cam;
    public Transform player;
    public SpriteRenderer spritee;
    public Sprite brimetra;
    public MiniigameController mc;
    bool bladluo;
    float bladlowanderdelay;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Below 1 unit/s the agent has arrived or stalled; while bladluo is set this also drops
        // any gained speed back to 20.
        if (agent.velocity.magnitude < 1)
        {
            agent.SetDestination(new Vector3(Random.Range(-445f, -155f), 0f, Random.Range(150f, 440f)));
            if (bladluo)
            {
                agent.speed = 20f;
            }
        }

        if (bladluo)
        {
            bladlowanderdelay -= 1f * Time.deltaTime;
            if (bladlowanderdelay <= 0f)
            {
                bladlowanderdelay = Random.Range(2f, 7f);

                Vector3 dest = new Vector3(Random.Range(-445f, -155f), 0f, Random.Range(150f, 440f));

                agent.SetDestination(dest);

                // A point within 100 units of the player is rerolled once, adding 5 to speed; the
                // new point is not rechecked.
                if (Vector3.Distance(player.position, dest) < 100f)
                {
                    dest = new Vector3(Random.Range(-445f, -155f), 0f, Random.Range(150f, 440f));

                    agent.SetDestination(dest);
                    agent.speed += 5f;
                }
            }
        }

        // Within 70 units speed grows 5 per second, e.g. 20 to 30 after 2 s nearby.
        if (bladluo && Vector3.Distance(player.position, transform.position) < 70f)
        {
            agent.speed += 5f * Time.deltaTime;
        }
        // The ray comes from the screen centre, so this object must be the first hit under the
        // crosshair and within 13 units.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled &&
            Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit)
            && hit.transform == transform && bladluo && Vector3.Distance(player.position, transform.position) < 13f)
        {
            mc.Stop();
        }
    }

    public void Becomebladlo()
    {
        bladluo = true;
        spritee.sprite = brimetra;
        agent.speed = 20f;
        name = "brimetra";
    }
}
