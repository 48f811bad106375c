/*
 * Sets inv.rulebreak[4] from the player's position relative to this zone while
 * kon.groundinginprogress is true. Entering during grounding clears the flag. Leaving during
 * grounding sets it, and leaving at any other time clears it.
 */
using UnityEngine;

public class DetentionZone : MonoBehaviour
{
    public KonAi kon;
    public InventoryScript inv;
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "Player" && kon.groundinginprogress)
        {
            // Entering when no grounding is in progress leaves the flag unchanged.
            inv.rulebreak[4] = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.name == "Player" && kon.groundinginprogress)
        {
            inv.rulebreak[4] = true;
        }
        else if(other.name == "Player" && !kon.groundinginprogress)
        {
            inv.rulebreak[4] = false;
        }
    }
}
