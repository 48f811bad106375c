/*
 * Opens a door for two seconds, either when the player clicks it or when a tagged NPC walks into
 * its trigger. Opening turns off the blocking collider, plays sfx[0] and switches both faces to
 * the open materials. Update counts the delay down, then restores the collider, plays sfx[1] and
 * switches back to the closed materials.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    #region Door fields
    /// <summary>
    /// Seconds left before an open door closes itself. It is only counted down while open is true.
    /// </summary>
    private float delay;
    private bool open;
    public BoxCollider collision;
    public MeshRenderer front;
    public MeshRenderer back;
    public Material frontopen;
    public Material frontclosed;
    public Material backopen;
    public Material backclosed;
    public Transform player;
    #endregion

    #region Sound fields
    public Camera cam;
    public AudioSource audioplayer;
    public AudioClip[] sfx;
    #endregion


    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // A click opens the door only if all of these hold: the game is not paused, cam is
        // enabled, and a ray from the screen centre of Camera.main hits this exact door. The door
        // must also be tagged Door, lie within 13 units of the player, and be closed at the
        // moment.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled == true && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit) && hit.transform.tag == "Door" && Vector3.Distance(player.position, transform.position) < 13 && hit.transform == transform && open == false)
        {
            collision.enabled = false;
            delay = 2;
            open = true;
            audioplayer.PlayOneShot(sfx[0]);
            front.material = frontopen;
            back.material = backopen;
        }

        if (delay > 0 && open == true)
        {
            delay -= 1 * Time.deltaTime;
        }
        else if (delay <= 0 && open == true)
        {
            collision.enabled = true;
            open = false;
            audioplayer.PlayOneShot(sfx[1]);
            front.material = frontclosed;
            back.material = backclosed;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The four tags open the door the same way. Because each branch requires open to be false,
        // another character entering while the door is open does not extend the 2-second timer.
        if (other.tag == "Npc" && open == false) 
        {
            collision.enabled = false;
            delay = 2;
            open = true;
            audioplayer.PlayOneShot(sfx[0]);
            front.material = frontopen;
            back.material = backopen;
        }
        else if (other.tag == "Buddy" && open == false)
        {
            collision.enabled = false;
            delay = 2;
            open = true;
            audioplayer.PlayOneShot(sfx[0]);
            front.material = frontopen;
            back.material = backopen;
        }
        else if (other.tag == "Sabri" && open == false)
        {
            collision.enabled = false;
            delay = 2;
            open = true;
            audioplayer.PlayOneShot(sfx[0]);
            front.material = frontopen;
            back.material = backopen;
        }
        else if (other.tag == "Delete" && open == false)
        {
            collision.enabled = false;
            delay = 2;
            open = true;
            audioplayer.PlayOneShot(sfx[0]);
            front.material = frontopen;
            back.material = backopen;
        }
    }
}
