/*
 * Controls a NavMesh character that alternates between roaming and blocking. A timer switches it
 * into blocking mode, and once it comes to rest it shows a block object. The player can get past
 * the block only by handing over the selected inventory item, unless the player is invisible. It
 * keeps blocking until its timer expires while the player is out of sight, which FixedUpdate
 * checks by raycast. Speech lines, the touching flag and a freeze timer tie Update and the trigger
 * callbacks together.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class HansyAi : MonoBehaviour
{
    private NavMeshAgent agent;
    private float speed;
    public AudioSource audioplayer;
    public GameObject wanderingsprite;
    public GameObject idlesprite;
    public GameObject blockingsprite;
    public GameObject frozensprite;
    public SpriteRenderer[] othersprites;
    public float delay = 5;
    public AudioClip[] give;
    private bool spoken;
    private string[] givetext = new string[2] {"HEY! Stop right there!","Give me something AWESOME! And i'll let you pass."};
    public AudioClip no;
    private bool spoken1;
    public AudioClip yes;
    public GameObject block;
    public bool frozen;
    private float frozendelay;
    private bool touching;
    private bool playervisible;


    public bool blocking;
    public Transform playerpos;
    public Transform[] wanderpoints;
    private int wanderpointid;
    public InventoryScript inv;
    public GameController gc;
    public SubtitleManager sm;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // The inspector speed is stored here so the end of a freeze can restore it.
        speed = agent.speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (!blocking & !frozen)
        {
            delay -= 1 * Time.deltaTime;
            if (delay <= 0)
            {
                // On entering blocking mode, Wander picks the spot where it will stop and block.
                // Wandering is suppressed while blocking, and the new 10 to 35 second timer
                // governs how long it blocks.
                delay = Random.Range(10f,35f);
                blocking = true;
                block.SetActive(false);
                Wander();
            }
        }else if (blocking && !playervisible && !frozen)
        {
            delay -= 1 * Time.deltaTime;
            if (delay <= 0)
            {
                delay = Random.Range(10f,90f);
                blocking = false;
                block.SetActive(false);
                idlesprite.SetActive(true);
                blockingsprite.SetActive(false);
            }
        }
        if (agent.velocity.magnitude <= 1 && !blocking && !frozen)
        {
            Wander();
        }
        // The block appears only when the agent is at rest and the player is not still inside its
        // trigger from an earlier encounter.
        if (agent.velocity.magnitude <= 1 && blocking && !touching && !frozen)
        {
            block.SetActive(true);
            blockingsprite.SetActive(true);
                idlesprite.SetActive(false);
        }else if (agent.velocity.magnitude > 1 && blocking && !frozen)
        {
            block.SetActive(false);
            blockingsprite.SetActive(false);
                idlesprite.SetActive(true);
        }
        if (frozen)
        {
            if (frozendelay > 0)
            {
                frozendelay -= 1 * Time.deltaTime;
            } else if (frozendelay <= 0)
            {
                frozen = false;
                frozensprite.SetActive(false);
                    othersprites[0].enabled = true;
                    othersprites[1].enabled = true;
                    othersprites[2].enabled = true;
                agent.speed = speed;
            }
        }
        // The greeting plays once per approach within 25 units. Moving 25 or more away clears both
        // spoken flags, so the greeting and the refusal line can play again.
        if (Vector3.Distance(playerpos.position,transform.position) < 25 && blocking && !spoken && agent.velocity.magnitude <= 1 && !gc.ps.invisible)
        {
            spoken = true;
            int hr = Random.Range(0,2);
            audioplayer.clip = give[hr];
            audioplayer.Play();
            sm.Add3DSubtitle(givetext[hr], give[hr].length, gc.charactercolors[5], transform);
        } else if (Vector3.Distance(playerpos.position,transform.position) >= 25 && spoken)
        {
            spoken = false;
            spoken1 = false;
        }
    }
    void FixedUpdate()
    {
        // The visibility check is skipped while touching, so playervisible keeps its last value.
        if (!touching)
        {
            Vector3 rayDirection = playerpos.position - transform.position;
        if (Physics.Raycast(transform.position+(Vector3.up*2), rayDirection, out RaycastHit hit, Mathf.Infinity, 0b0000_0011_0000_0001, QueryTriggerInteraction.Ignore) && hit.transform.tag=="Player" && !frozen)
        {
            playervisible = true;
        } else
        {
            playervisible = false;
        }
        }
        
    }

    void Wander()
    {
        wanderpointid = Mathf.RoundToInt(Random.Range(0,wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any non-zero item in the selected slot is accepted. The slot is cleared to item 0 with
        // sprite 0, and blocking ends until the 10 to 35 second timer brings it back.
        if (other.name == "Player" && inv.item[inv.slotselected] != 0 && block.activeSelf == true && blocking && !frozen && !gc.ps.invisible) {
            inv.items[inv.slotselected].sprite = inv.itemsprites[0];
            inv.item[inv.slotselected] = 0;
            inv.UpdateName();
            block.SetActive(false);
            idlesprite.SetActive(true);
            blockingsprite.SetActive(false);
            blocking = false;
            delay = Random.Range(10f,35f);
            touching = true;
            audioplayer.clip = yes;
            audioplayer.Play();
            sm.Add3DSubtitle("Thank you! I'm gonna let you pass.", yes.length, gc.charactercolors[5], transform);
        } else if (other.name == "Player" && inv.item[inv.slotselected] == 0 && block.activeSelf == true && blocking && !frozen && !spoken1 && !gc.ps.invisible) {
            touching = true;
            spoken1 = true;
            audioplayer.clip = no;
            audioplayer.Play();
            sm.Add3DSubtitle("You have nothing! You're not going this way!", no.length, gc.charactercolors[5], transform);
        } else if (other.name == "Player" && block.activeSelf == true && blocking && !frozen && gc.ps.invisible) {
            block.SetActive(false);
            idlesprite.SetActive(true);
            blockingsprite.SetActive(false);
            blocking = false;
            delay = Random.Range(10f,35f);
            touching = true;
        } else if (other.tag == "Freeze")
        {
            frozendelay = 15;
            frozen = true;
            frozensprite.SetActive(true);
            
                    othersprites[0].enabled = false;
                    othersprites[2].enabled = false;
            agent.speed = 0;
            if (blocking)
            {
                blocking = false;
                block.SetActive(false);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            touching = false;
        }
    }
}
