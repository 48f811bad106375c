/*
 * Destroys this object one second after an object named "Player" first enters its trigger. Update
 * counts down the frame time only once touched is set.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour
{
    private bool touched;
    /// <summary>
    /// Seconds to wait after the first touch.
    /// </summary>
    private float delay = 1;
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "Player")
        {
            touched = true;
        }
    }
    private void Update()
    {
        if(touched)
        {
            delay -= 1 * Time.deltaTime;
            if(delay <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
