/*
 * Spawns copies of one object at a random point every interval seconds, starting on the first
 * frame. With spamatstart it first fires a burst of 10 to 19 spawns, each 0.1 seconds apart, then
 * one more as the count reaches zero. So a count of 10 gives 11 quick spawns before the regular
 * interval starts.
 */
using System;
using UnityEngine;

public class ProjectileSpawner : MonoBehaviour
{
    public GameObject projectile;
    public Transform[] points;
    public bool spamatstart;
    private int startprojlefttospawn;

    public float interval = 10;
    private float delay;
    private void Start()
    {
        if (spamatstart)
        {
            startprojlefttospawn = UnityEngine.Random.Range(10, 20);
        }
    }
    private void Update()
    {
        if (delay > 0)
        {
            delay -= 1 * Time.deltaTime;
            return;
        }
        if (delay <= 0)
        {
            if (startprojlefttospawn == 0)
            {
                delay = interval;
            }
            else if (startprojlefttospawn > 0)
            {
                delay = 0.1f;
                startprojlefttospawn--;
            }
            SpawnObject();
        }
    }
    private void SpawnObject()
    {
        int point = UnityEngine.Random.Range(0, points.Length);
        GameObject projectileclone = Instantiate(projectile, points[point].position, points[point].rotation);
        if (!projectileclone.activeSelf)
        {
            projectileclone.SetActive(true);
        }
    }
}
