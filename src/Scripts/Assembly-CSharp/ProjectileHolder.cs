/*
 * Holds at most one throwable item for the player, identified by projectileid, where 0 means empty
 * hands. Touching a pickup copies its id and shows the matching model from objects. A left click
 * at normal time scale spawns the throw prefab at the player, facing the camera's direction, and
 * empties the hands again. The holder follows playerpos every physics step.
 */
using UnityEngine;

public class ProjectileHolder : MonoBehaviour
{
    public GameObject[] objects;
    public GameObject throww;
    public bool hio;
    public int projectileid;
    public Transform playerpos;
    public Transform playercam;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale == 1 && projectileid != 0)
        {
            Throw();
        }
    }
    private void FixedUpdate()
    {
        if (transform.position != playerpos.position || transform.rotation != playerpos.rotation)
        {
            transform.position = playerpos.position;
            transform.rotation = playerpos.rotation;
        }
    }
    private void Throw()
    {
        // Yeah on the spawned object switches on the model for the held id, so held and thrown
        // visuals share one numbering.
        Instantiate(throww, playerpos.position, playercam.rotation).GetComponent<ProjectileThrowScript>().Yeah(projectileid);
        projectileid = 0;
        UpdateProjectileVisual();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ProjectilePickup" && projectileid == 0)
        {
            ProjectilePickup proj = other.gameObject.GetComponent<ProjectilePickup>();
            projectileid = proj.projectileid;
            if (!proj.respawn)
            {
                Destroy(other.gameObject);
            }
            UpdateProjectileVisual();
        }
    }

    /// <summary>
    /// Repeats the pickup in OnTriggerEnter, so standing on a respawning pickup re-arms the player
    /// right after a throw.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "ProjectilePickup" && projectileid == 0)
        {
            ProjectilePickup proj = other.gameObject.GetComponent<ProjectilePickup>();
            projectileid = proj.projectileid;
            if (!proj.respawn)
            {
                Destroy(other.gameObject);
            }
            UpdateProjectileVisual();
        }
    }
    /// <summary>
    /// Hides slots 1 to 7, plus 8 when hio is set, then shows the held one. Slot 0 is never
    /// touched, and id 0 shows nothing.
    /// </summary>
    private void UpdateProjectileVisual()
    {
        objects[1].SetActive(false);
        objects[2].SetActive(false);
        objects[3].SetActive(false);
        objects[4].SetActive(false);
        objects[5].SetActive(false);
        objects[6].SetActive(false);
        objects[7].SetActive(false);
        if (hio)
            objects[8].SetActive(false);
        if (projectileid != 0)
        {
            objects[projectileid].SetActive(true);
        }
    }
}
