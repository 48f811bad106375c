/*
 * Destroys its object once delay, counted down in seconds, reaches zero.
 */
using UnityEngine;

public class DespawnScript : MonoBehaviour {
    public float delay;
    private void Update()
    {
        delay -= 1 * Time.deltaTime;
        if (delay <= 0)
        {
            Destroy(gameObject);
        }
    }
}
