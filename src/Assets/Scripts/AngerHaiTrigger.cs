/*
 * When Player leaves this trigger, calls gc.MakeHaiMad, then destroys itself, so it fires only
 * once.
 */
using UnityEngine;

public class AngerHaiTrigger : MonoBehaviour
{
    public GameController gc;
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            gc.MakeHaiMad();
            Destroy(gameObject);
        }
    }
}
