/*
 * A cube that runs CubeRandomizer whenever any collider enters its trigger. It then hides itself
 * at height -500 for 15 to 30 seconds before Update lifts it back to height 5.
 */
using UnityEngine;

public class MysteryCube : MonoBehaviour
{
    public CubeRandomizer cr;
    public bool respawning;
    public Transform cubepos;
    float delay;

    void Update()
    {
        if (respawning == true)
        {
            delay -= 1 * Time.deltaTime;
            if (delay <= 0)
            {
                respawning = false;
                cubepos.position = new Vector3(cubepos.position.x, 5, cubepos.position.z);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        cr.Randomize();
        delay = Random.Range(15f, 30f);
        respawning = true;
        cubepos.position = new Vector3(cubepos.position.x, -500, cubepos.position.z);
    }
}
