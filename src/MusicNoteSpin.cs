/*
 * Spins a note around the vertical axis at a speed tied to the TV's current bpm. Its position,
 * starting angle, speed and direction are rolled again every time the object is enabled.
 */
using UnityEngine;

public class MusicNoteSpin : MonoBehaviour
{
    public MusicTvScript tv;
    public Transform note;
    float rotation;
    float rotationspeed;
    public bool right;

    void Start()
    {
    }

    private void OnEnable()
    {
        rotation = Random.Range(0f, 180f);
        note.position = new Vector3(Random.Range(64, 80), Random.Range(-15, 15), 0);
        rotationspeed = Random.Range(0.1f, 0.5f);

        int randomdir = Random.Range(0, 2);

        if (randomdir == 0)
        {
            right = false;
        }
        else if (randomdir == 1)
        {
            right = true;
        }
    }

    private void Update()
    {
        if (right)
        {
            // Speed scales with bpm: a rotationspeed of 0.3 at 120 bpm turns 36 degrees per
            // second.
            rotation += (rotationspeed * tv.currentbpm * Time.deltaTime);
            this.transform.rotation = Quaternion.Euler(0, rotation, 0);
        }
        else if (!right)
        {
            rotation -= (rotationspeed * tv.currentbpm * Time.deltaTime);
            this.transform.rotation = Quaternion.Euler(0, rotation, 0);
        }
    }
}
