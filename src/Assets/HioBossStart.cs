/*
 * Starts the boss fight when the player enters this trigger with memes equal to maxmemes while the
 * boss is inactive. It sets a purple ambient light, enables the boss and projectile holder, hides
 * the characters, UI, items and confetti, sets exits to 3, stops the first audio source and plays
 * the second.
 */
using UnityEngine;

public class HioBossStart : MonoBehaviour
{
    public GameController gc;

    public GameObject items;

    public GameObject ui;

    public GameObject confetti;

    public GameObject boss;

    public GameObject projectileholder;

    public AudioSource[] ok;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && gc.memes == gc.maxmemes && !boss.activeSelf)
        {
            RenderSettings.ambientLight = new Color32(104, 51, 166, 0);

            boss.SetActive(true);

            gc.Characters.SetActive(false);
            gc.exits = 3;

            ui.SetActive(false);
            items.SetActive(false);

            projectileholder.SetActive(true);

            confetti.SetActive(false);

            ok[0].Stop();

            ok[1].Play();
        }
    }
}
