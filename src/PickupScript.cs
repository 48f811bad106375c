/*
 * A clickable item in the world. A centre-screen click on it from within 13 units collects its
 * item id; when inventory slots 1 to 4 are all filled, it swaps with the selected slot's item
 * instead. Depending on the endless, respawn and gc.endless flags, the pickup stays, is destroyed,
 * or hides at height -500 for 50 seconds and returns with a newly rolled id. Random pickups roll
 * their id on enable, skipping listed ids and sometimes upgrading to a rare one.
 */
using UnityEngine;

public class PickupScript : MonoBehaviour
{
    public Transform player;
    public Camera cam;
    Transform itempos;
    float respawndelay;
    bool endlesscollect;

    public bool respawn;
    public InventoryScript inv;
    public GameController gc;
    public bool endless;
    public bool random;
    public bool canspawnrareitems;
    public int id;
    int itemselected;
    public int maxitem;
    public int[] excludeditem;
    public SpriteRenderer sprite;
    public Sprite[] itemsprites;

    private void Start()
    {
        cam = Camera.main;
        itempos = this.gameObject.transform;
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
                // Every pickup sees the same click, but the transform check means only the one
                // actually hit responds.
                if (hit.transform.tag == "ItemPickup" && Vector3.Distance(player.position, this.transform.position) < 13)
                {
                    if (hit.transform == this.transform)
                    {
                        // A non-zero entry marks a filled slot, so four non-zero slots mean no
                        // room and the click becomes a swap.
                        if (inv.item[1] != 0 && inv.item[2] != 0 && inv.item[3] != 0 && inv.item[4] != 0)
                        {
                            SwapItem(inv.item[inv.slotselected]);
                        }
                        else
                        {
                            inv.Collect(id);
                            // When this pickup's own endless flag is set, collecting leaves it in
                            // place so it can be picked up again and again.
                            if (!endless)
                            {
                                if (respawn == true && gc.endless == false)
                                {
                                    Destroy(this.gameObject);
                                }
                                else if (respawn == false && gc.endless == false)
                                {
                                    Destroy(this.gameObject);
                                }
                                else if (respawn == true && gc.endless == true)
                                {
                                    // Only a respawning pickup in an endless game survives
                                    // collection. It is parked out of reach and comes back after
                                    // 50 seconds.
                                    respawndelay = 50;
                                    endlesscollect = true;
                                    itempos.position = new Vector3(itempos.position.x, -500, itempos.position.z);
                                }
                                else if (respawn == false && gc.endless == true)
                                {
                                    Destroy(this.gameObject);
                                }
                            }
                        }
                    }
                }
            }
        }

        if (endlesscollect == true)
        {
            if (respawndelay > 0)
            {
                respawndelay -= 1 * Time.deltaTime;
            }
            else if (respawndelay <= 0)
            {
                endlesscollect = false;
                itempos.position = new Vector3(itempos.position.x, 5, itempos.position.z);

                // The integer range excludes maxitem, so ids run from 1 to maxitem - 1.
                itemselected = Random.Range(1, maxitem);
                id = itemselected;
                sprite.sprite = itemsprites[itemselected];

                // Exclusions apply only when all three excludeditem entries are non-zero. A match
                // calls OnEnable, which rolls again only when random is set.
                if (excludeditem[0] != 0 && excludeditem[1] != 0 && excludeditem[2] != 0)
                {
                    if (id == excludeditem[0] || id == excludeditem[1] || id == excludeditem[2])
                    {
                        OnEnable();
                    }
                }
            }
        }
    }

    public void GetCollected()
    {
        respawndelay = 50;
        endlesscollect = true;
        itempos.position = new Vector3(itempos.position.x, -500, itempos.position.z);
    }

    public void SwapItem(int newitem)
    {
        // The pickup's current id goes to the inventory, and the item passed in is shown here
        // instead. In timed mode the swap costs 5 seconds.
        inv.Collect(id);
        id = newitem;
        sprite.sprite = itemsprites[newitem];

        if (gc.timedmode == true)
        {
            gc.timeleft -= 5;
        }
    }

    private void OnEnable()
    {
        if (random == true)
        {
            itemselected = Random.Range(1, maxitem);
            id = itemselected;
            sprite.sprite = itemsprites[itemselected];

            if (excludeditem[0] != 0 && excludeditem[1] != 0 && excludeditem[2] != 0)
            {
                if (id == excludeditem[0] || id == excludeditem[1] || id == excludeditem[2])
                {
                    OnEnable();
                }
            }

            if (canspawnrareitems == true)
            {
                // After the normal roll, a 1 in 7 chance replaces the id with 14, 15 or 16. This
                // replacement is not checked against the exclusions.
                int getrare = Random.Range(0, 7);
                if (getrare == 0)
                {
                    itemselected = Random.Range(14, 17);
                    id = itemselected;
                    sprite.sprite = itemsprites[itemselected];
                }
            }
        }
    }
}
