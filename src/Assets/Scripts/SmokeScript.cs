/*
 * Destroys the smoke's parent after 30 seconds, counting only while the player is outside.
 * Entering or staying pauses the countdown unless the ultrahardmode preference is non-zero, and
 * leaving resumes it from where it stopped.
 */
using UnityEngine;

public class SmokeScript : MonoBehaviour
{
    public bool playerinsmoke;
    public GameObject parent;
    public float despawntime = 30f;
    void Update ()
    {
		if (!playerinsmoke)
        {
            despawntime -= 1 * Time.deltaTime;
            if (despawntime <= 0)
            {
                Destroy(parent);
            }
        }
	}
    void OnTriggerEnter (Collider other)
    {
        if (other.name == "Player" && PlayerPrefs.GetInt("ultrahardmode") == 0)
        {
            playerinsmoke = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.name == "Player" && PlayerPrefs.GetInt("ultrahardmode") == 0)
        {
            playerinsmoke = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            playerinsmoke = false;
        }
    }
}
