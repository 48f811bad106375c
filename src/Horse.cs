/*
 * A clickable horse that breaks a rule for the player and then floats away. A centre-screen click
 * on this object from within 13 units calls BreakRule, switches the sprite and sets fly.
 */
using UnityEngine;

public class Horse : MonoBehaviour
{
    Camera cam;
    public Transform player;
    public InventoryScript inv;
    public bool fly;
    public SpriteRenderer render;
    public Sprite balon;

    void Start()
    {
        cam = Camera.main;
    }

    void Update()
    {
        RaycastHit hit;

        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled)
        {
            Ray ray;
            ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == this.transform && Vector3.Distance(player.position, this.transform.position) < 13)
                {
                    inv.BreakRule(10f, 5);
                    render.sprite = balon;
                    fly = true;
                }
            }
        }
        if (fly)
        {
            // Once fly is set it is never cleared, so the horse keeps rising 10 units per second,
            // frame-rate independent through deltaTime.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + (10 * Time.deltaTime), this.transform.position.z);
        }
    }
}
