/*
 * Launches the rigidbody forward at speed on start, then destroys the object when despawntime runs
 * out, at once if it is not positive.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Rigidbody you;
    public float speed;
    public float despawntime;

    void Start()
    {
        you.velocity = transform.forward * speed;
    }

    private void Update()
    {
        if (despawntime > 0)
        {
            despawntime -= 1 * Time.deltaTime;
        }
        if (despawntime <= 0)
            Destroy(gameObject);
    }
}
