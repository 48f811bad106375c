/*
 * Collects the children of objectsparent when enabled and shows or hides each one on a coin flip.
 * It rolls again each time the player enters the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectSpawner : MonoBehaviour
{
    public Transform objectsparent;
    public List<Transform> objects;
    int delay;

    private void OnEnable()
    {
        foreach (Transform child in objectsparent)
        {
            objects.Add(child);
        }
        Randomise();
    }

    public void Randomise()
    {
        foreach (Transform child in objects)
        {
            int rnd = Random.Range(0, 2);
            if (rnd == 0)
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                child.gameObject.SetActive(true);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // delay starts at 0 and is reset to 1, so the countdown reaches zero on every entry
            // and each visit rolls again.
            delay--;
            if (delay <= 0)
            {
                delay = 1;
                Randomise();
            }
        }
    }
}
