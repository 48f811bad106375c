/*
 * When a thrown projectile enters this trigger, asks the boss for a miss taunt.
 */
using UnityEngine;

public class ProjectileMiss : MonoBehaviour {
    public DeletePhase2Ai delete;
    void OnTriggerEnter (Collider other)
    {
        if (other.tag == "ProjectileThrow")
        {
            delete.Mock(2);
        }
    }
}
