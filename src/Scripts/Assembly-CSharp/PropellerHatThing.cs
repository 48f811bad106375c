/*
 * On start, copies five happy and five unsatisfied propeller sprites into slots 0 to 4 of happy's
 * synced and alternate sprite lists, and sets altSprites on angry. Every source array and target
 * list needs at least five entries.
 */
using UnityEngine;

public class PropellerHatThing : MonoBehaviour
{
    public Sprite[] happypropeller;
    public Sprite[] unsatisfiedpropeller;
    public Lipsync happy;
    public Lipsync angry;

    private void Start()
    {
        happy.syncedSprites[0] = happypropeller[0];
        happy.syncedSprites[1] = happypropeller[1];
        happy.syncedSprites[2] = happypropeller[2];
        happy.syncedSprites[3] = happypropeller[3];
        happy.syncedSprites[4] = happypropeller[4];

        happy.syncedAltSprites[0] = unsatisfiedpropeller[0];
        happy.syncedAltSprites[1] = unsatisfiedpropeller[1];
        happy.syncedAltSprites[2] = unsatisfiedpropeller[2];
        happy.syncedAltSprites[3] = unsatisfiedpropeller[3];
        happy.syncedAltSprites[4] = unsatisfiedpropeller[4];

        angry.altSprites = true;
    }
}
