/*
 * Lets the player click a switch to reopen the exit. A centre-screen ray must hit an object named
 * ExitOpener while the player is within 13 units. A successful click calls OpenBackUp, swaps the
 * switch's sprites and turns off its light.
 */
using UnityEngine;

public class ExitOpenerScript : MonoBehaviour
{
    public ExitScript exit;
    public Transform player;
    public GameObject[] sprites;
    public Light mygoodlight;

    private void OnEnable()
    {
        // Enabling the switch resets it to its unused look: first sprite shown, second hidden,
        // light on.
        sprites[0].SetActive(true);
        sprites[1].SetActive(false);
        mygoodlight.enabled = true;
    }

    void Update()
    {
        RaycastHit hit;

        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0)
        {
            Ray ray;
            ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.name == "ExitOpener" && Vector3.Distance(player.position, this.transform.position) < 13)
                {
                    exit.OpenBackUp();
                    sprites[0].SetActive(false);
                    sprites[1].SetActive(true);
                    mygoodlight.enabled = false;
                }
            }
        }
    }
}
