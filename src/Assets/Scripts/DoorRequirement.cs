/*
 * Plays an escalating door line from gc each time the player touches this trigger, and removes
 * itself once gc.scary becomes true. gc.tutorhaianger selects the clip and the subtitle text, and
 * the subtitle stays up for the clip's length.
 */
using UnityEngine;

public class DoorRequirement : MonoBehaviour
{
    public GameController gc;
    private void Update()
    {
        if (gc.scary)
        {
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            gc.happyhaiaudio.clip = gc.doorlines[gc.tutorhaianger];
            gc.happyhaiaudio.Play();
            gc.sm.Add3DSubtitle(gc.doorlinetexts[gc.tutorhaianger], gc.doorlines[gc.tutorhaianger].length, gc.charactercolors[0], gc.happyhai.transform);
            // Stops the index at 3, so doorlines and doorlinetexts need at least four entries, and
            // further touches repeat the last line.
            if (gc.tutorhaianger < 3)
            {
                gc.tutorhaianger++;
            }
        }
    }
}
