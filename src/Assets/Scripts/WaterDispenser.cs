/*
 * A water cooler holding up to four drinks. While unpaused, a left click whose screen-centre ray
 * hits this object within 13 units of player uses one drink, adds 20 to the controller's stamina
 * and shows a subtitle; when empty, it plays a refusal line instead. Colliders tagged Npc drink
 * with a one-in-seven chance and add no stamina, and a VendingMachinePerson adds one drink up to
 * four.
 */
using UnityEngine;

public class WaterDispenser : MonoBehaviour
{
    public Transform player;
    public Camera cam;
    public Sprite[] sprites;
    public SpriteRenderer spritee;
    public AudioSource audioplayer;
    public AudioClip drink;
    public AudioClip no;
    public AudioClip restock;
    public PlayerControlScript playercontroller;
    public SubtitleManager sm;
    public int waterleft = 4;

    void Start()
    {
        cam = Camera.main;

    }
    void Update()
    {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.transform == transform && Vector3.Distance(player.position, transform.position) < 13)
        {
            if (waterleft > 0)
            {
                waterleft -= 1;
                // spritee always shows sprites[waterleft], so sprites needs five entries, indices
                // 0 to 4.
                spritee.sprite = sprites[waterleft];
                audioplayer.PlayOneShot(drink);
                sm.Add3DSubtitle("*Gulp*", 0.5f, Color.white, transform);
                playercontroller.stamina += 20;
            }
            else
            {
                audioplayer.PlayOneShot(no);
                sm.Add3DSubtitle("Out of water.", 0.5f, Color.white, transform);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Npc" && Random.Range(0, 7) == 0 && waterleft > 0)
        {
            waterleft -= 1;
            spritee.sprite = sprites[waterleft];
            audioplayer.PlayOneShot(drink);
            sm.Add3DSubtitle("*Gulp*", 0.5f, Color.white, transform);
        }
        if (other.tag == "VendingMachinePerson")
        {
            waterleft += 1;
            // The clamp runs before indexing sprites, so index 4 is the highest used.
            if (waterleft > 4)
            {
                waterleft = 4;
            }
            spritee.sprite = sprites[waterleft];
            audioplayer.PlayOneShot(restock);
        }
    }
}
