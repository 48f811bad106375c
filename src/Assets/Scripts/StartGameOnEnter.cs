/*
 * Calls gc.StartTheGame once when an object named "Player" enters, then destroys this trigger; ok
 * blocks a second call before the destruction takes effect.
 */
using UnityEngine;

public class StartGameOnEnter : MonoBehaviour
{
    public GameController gc;
    private bool ok;
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "Player" && !ok)
        {
            ok = true;
            gc.StartTheGame();
            Destroy(this.gameObject);
        }
    }
}
