/*
 * Chases the player through the NavMesh every physics step. Touching a player who isn't invincible
 * starts the death sequence: the UI hides, pausing is blocked, the killer name is saved, the
 * explosion plays and the view switches to the jumpscare camera. Update then shakes that camera
 * and shrinks its far clip plane until scene 3 loads.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class RollerSkatesBomblerAi : MonoBehaviour
{
    NavMeshAgent agent;
    public bool killedplayer;
    public AudioSource explode, audioplayer;
    public GameObject particles, jumpscarecam, ui;
    public Transform jumpscarecampos;
    public Camera scarycam, playercam;
    public GameController gc;
    public Transform playerpos;
    /// <summary>
    /// Length of the shake phase in seconds. It counts down only after the kill.
    /// </summary>
    float deathdelay = 1.3f;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        
    }

    void Update()
    {
        if (killedplayer)
        {
            if (deathdelay > 0)
            {
                deathdelay -= 1 * Time.deltaTime;
                // Over the 1.3 second shake the far plane loses about 130 units. Afterwards it
                // shrinks at 80 per second.
                scarycam.farClipPlane -= 100 * Time.deltaTime;
                // The random offsets are scaled by deltaTime, so the jitter is steady across frame
                // rates. The vertical part only ever moves up.
                jumpscarecampos.position += new Vector3(UnityEngine.Random.Range(-50f, 50f) * 3, UnityEngine.Random.Range(0f, 30f), UnityEngine.Random.Range(-50f, 50f) * 3) * Time.deltaTime;
                jumpscarecampos.LookAt(playerpos.position);
            }
            else if (deathdelay < 0.001f)
            {
                scarycam.farClipPlane -= 80 * Time.deltaTime;
            }
            // This is checked every frame after the kill, so scene 3 loads as soon as the far
            // plane is nearly gone.
            if (scarycam.farClipPlane < 0.001f)
            {
                SceneManager.LoadScene(3);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.name=="Player" && gc.ps.invincible==false) 
        {
            ui.SetActive(false);
            gc.canpause = false;
            PlayerPrefs.SetString("killer", "Bombler (on rollerskates)");
            particles.SetActive(true);
            explode.Play();
            killedplayer = true;
            // Speed is zeroed because FixedUpdate keeps setting the destination afterwards.
            agent.speed = 0;
            playercam.enabled = false;
            jumpscarecam.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        agent.SetDestination(playerpos.position);
    }
}
