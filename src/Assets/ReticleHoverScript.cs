/*
 * Shows hoversprite while the camera's centre ray hits something the player can act on, and hides
 * it otherwise. Each frame the first thing hit is tested against a chain of targets. Most targets
 * are matched by tag, and ExitOpener, Button and Ben by collider name. Most need the hit object's
 * transform within 13 units of playerpos. Some also need a set item id in the selected inventory
 * slot, or ben.caught for Ben.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReticleHoverScript : MonoBehaviour
{
    public Transform playerpos;
    public InventoryScript inv;
    public BenAi ben;
    public GameObject hoversprite;
    void Update()
    {
        // The ray starts at the screen centre, where the reticle sits. The integer division only
        // drops half a pixel on odd sizes.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit hit;
        // Physics.Raycast reports only the nearest hit, so a valid target behind another collider
        // never shows the sprite. Each later branch casts the same ray again and tests that same
        // first hit.
        if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Door" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "SwingDoor" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13 && inv.item[inv.slotselected] == 6)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "ItemPickup" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "Meme" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "VendingMachine" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13 && inv.item[inv.slotselected] == 1)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "Window" && Vector3.Distance(playerpos.position, hit.transform.position) <= 100 && inv.item[inv.slotselected] == 4)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.name == "ExitOpener" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.name == "Button" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.name == "Ben" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13 && ben.caught)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "WaterDispenser" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }else if  (Physics.Raycast(ray, out hit) && hit.collider.tag == "MinigameIcon" && Vector3.Distance(playerpos.position, hit.transform.position) <= 13)
        {
            hoversprite.SetActive(true);
        }
        
        else
        {
            // This covers a miss, an untested target, an object out of range, or the wrong item
            // selected.
            hoversprite.SetActive(false);
        }
    }
}
