/*
 * A wandering character that builds anger while it can see the player and is on screen. At 5 anger
 * it chases with rising speed and pitch while screaming. Touching the player while angry resets it
 * and calls Teleport, which scatters it and seven other characters, moves the player, and grants 5
 * seconds of invincibility. A Freeze trigger stops it for 15 seconds. Update handles timers and
 * movement, while FixedUpdate handles anger.
 */
using UnityEngine;
using UnityEngine.AI;

public class PurplyAi : MonoBehaviour
{
	private NavMeshAgent agent;
	private float speed;

	private Camera cam;

	public Transform playerpos;

	public Transform[] wanderpoints;

	private int wanderpointid;

	private float wanderdelay;

	public AudioSource audioplayer;

	public AudioClip[] angrylines;

	public AudioClip scream;

	public SpriteRenderer spritee;

	public Sprite[] sprites;

	public float anger;

	private float voicelinedelay;

	private bool angry;

	public bool frozen;

	public bool hard;

	public GameObject frozensprite;

	private float frozendelay;

	public NavMeshAgent[] characters;

	public CharacterController cc;

	public PlayerControlScript ps;

	public GameController gc;

	private float invincibilitydelay;

	private bool iframes;

	private void Start()
	{
		cam = Camera.main;
		agent = GetComponent<NavMeshAgent>();
		// The starting agent speed, restored after a freeze.
		speed = agent.speed;
	}

	private void Update()
	{
		// Below 5 anger it retries wandering every 15 seconds, and only when the agent has nearly
		// stopped.
		if (wanderdelay > 0f && anger < 5f && !frozen)
		{
			wanderdelay -= 1f * Time.deltaTime;
		}
		else if (wanderdelay <= 0f && anger < 5f && !frozen)
		{
			wanderdelay = 15f;
			if (agent.velocity.magnitude <= 1f)
			{
				Wander();
			}
		}
		if (anger >= 5f && !frozen)
		{
			Chase();
			// There is no cap here: each second angry adds 5 to speed and 0.1 to pitch, until the
			// player touch resets them to 20 and 1.
			agent.speed += 5f * Time.deltaTime;
			audioplayer.pitch += 0.1f * Time.deltaTime;
			// The angry flag makes the scream, sprite swap and endless subtitle happen once per
			// angry spell.
			if (!angry)
			{
				angry = true;
				gc.sm.Add3DSubtitle("AAA", float.PositiveInfinity, gc.charactercolors[6], transform);
				spritee.sprite = sprites[1];
				audioplayer.clip = scream;
				audioplayer.loop = true;
				audioplayer.Play();
			}
		}
		if (frozen)
		{
			if (frozendelay > 0f)
			{
				frozendelay -= 1f * Time.deltaTime;
			}
			else if (frozendelay <= 0f)
			{
				frozen = false;
				frozensprite.SetActive(false);
				spritee.enabled = true;
				agent.speed = speed;
			}
		}
		if (iframes)
		{
			invincibilitydelay -= 1f * Time.deltaTime;
			if (invincibilitydelay <= 0f)
			{
				ps.invincible = false;
				iframes = false;
			}
		}
	}

	private void Wander()
	{
		wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
		agent.SetDestination(wanderpoints[wanderpointid].position);
	}

	private void Chase()
	{
		agent.SetDestination(playerpos.position);
	}

	private void FixedUpdate()
	{
		Vector3 rayDirection = (playerpos.position - transform.position).normalized;
		// Anger grows only when all of these hold: the ray hits the player first, anger is still
		// under 5, the sprite is visible to some camera, the player is under 250 units away, the
		// character is not frozen and the player is not invisible.
		if (Physics.Raycast(transform.position + Vector3.up * 2f, rayDirection, out var hitInfo, float.PositiveInfinity, 769, QueryTriggerInteraction.Ignore) && hitInfo.transform.tag == "Player" && anger < 5f && spritee.isVisible && Vector3.Distance(playerpos.position, transform.position) < 250f && !frozen && !ps.invisible)
		{
			if (!hard)
			{
				// Normal mode reaches 5 anger after 5 seconds of sight; hard mode after 1.25
				// seconds.
				anger += 1f * Time.deltaTime;
			}
			else if (hard)
			{
				anger += 4f * Time.deltaTime;
			}
		}
		else if (!hard)
		{
			if (anger > 0f && anger < 5f && !frozen)
			{
				anger -= 0.1f * Time.deltaTime;
			}
		}
		else if (hard && anger > 0f && anger < 5f && !frozen)
		{
			anger -= 0.01f * Time.deltaTime;
		}
		if (voicelinedelay > 0f && !frozen)
		{
			voicelinedelay -= 1f * Time.deltaTime;
		}
	}

	private void Teleport()
	{
		invincibilitydelay = 5f;
		ps.invincible = true;
		iframes = true;
		// characters[4] must carry a HansyAi, whose block is cleared before the warps; characters
		// needs at least 7 entries.
		HansyAi hansy = characters[4].GetComponent<HansyAi>();
		hansy.blocking = false;
		hansy.block.SetActive(false);
		agent.Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[0].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[1].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[2].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[3].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[4].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[5].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		characters[6].Warp(wanderpoints[Random.Range(0, wanderpoints.Length)].position);
		// The CharacterController is disabled while the player transform is moved, so the
		// controller does not override the new position; the player lands at height 3.
		cc.enabled = false;
		int teleportpoint = Random.Range(0, wanderpoints.Length);
		playerpos.position = new Vector3(wanderpoints[teleportpoint].position.x, 3f, wanderpoints[teleportpoint].position.z);
		// In ultrahard mode the player is placed at characters[0]'s new position instead.
		if (gc.ultrahard)
		{
			playerpos.position = new Vector3(characters[0].transform.position.x, 3f, characters[0].transform.position.z);
		}
		cc.enabled = true;
	}

	private void OnTriggerStay(Collider other)
	{
		// OnTriggerStay fires every physics step of contact. Clearing the angry flag at once stops
		// a second teleport on the next step.
		if (other.name == "Player" && !frozen && angry && !ps.immovable)
		{
			anger = 0f;
			angry = false;
			agent.speed = 20f;
			audioplayer.Stop();
			audioplayer.loop = false;
			audioplayer.pitch = 1f;
			spritee.sprite = sprites[0];
			gc.sm.RemoveSubtitle("AAA");
			Teleport();
		}
		else if (other.tag == "Freeze")
		{
			frozendelay = 15f;
			frozen = true;
			frozensprite.SetActive(true);
			spritee.enabled = false;
			agent.speed = 0f;
		}
	}
}
