/*
 * Tracks the player's health in the phase 2 fight. Damage comes from trigger contact with the boss
 * or with damaging objects, and each contact gives half a second of invincibility. At zero, scene
 * 6 is loaded with the flag that starts it at phase 2.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class PlayerHealthController : MonoBehaviour
{
    public float health;
    private float invincibility;
    public Slider hpbar;
    public AudioSource hitsound;
    public Animator hurtanim;
    public DeletePhase2Ai delete;
	void Update ()
	{
        // After the boss is destroyed its reference compares equal to null, so the component
        // switches itself off.
        if (delete == null)
        {
            enabled = false;
            return;
        }
        // In ultra hard mode any health above 16 is cut to 15; outside it, health below 20 regains
        // 0.05 per second.
        if (delete.gc.ultrahard && health > 16)
        {
            health = 15; // Can't go over 15 health when ultra hard mode
            hpbar.value = health;
        }
        if (health < 20 && !delete.gc.ultrahard)
        {
            health += 0.05f * Time.deltaTime;
        }
        if (hpbar.value != health)
        {
            hpbar.value = health;
        }
        if (health <= 0f)
        {
            PlayerPrefs.SetInt("StartFromBoss", 2);
            SceneManager.LoadScene(6);
        }
        if (invincibility > 0f)
        {
            invincibility -= 1f * Time.deltaTime;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Delete" && delete.start && delete.chase && !delete.stunned && invincibility <= 0f)
        {
            invincibility = 0.5f;
            health -= 3f;
            hurtanim.SetTrigger("ouchie");
            hitsound.Play();
        }
        else if (other.tag == "DamagePlayer" && delete != null && invincibility <= 0f)
        {
            // During timeout no invincibility is given, so every damaging contact counts.
            if (!delete.gc.timeout)
            {
                invincibility = 0.5f;
            }
            health -= 2f;
            hurtanim.SetTrigger("ouchie");
            hitsound.Play();
            delete.Mock(1);
        }
    }
}
