/*
 * Picks a random item id from 1 to max minus 1, so 1 to 7 by default, and shows its model.
 */
using System;
using UnityEngine;

public class ProjectilePickup : MonoBehaviour
{
    public int projectileid;
    public GameObject[] objects;
    public int max = 8;
    public bool respawn;
    private void Start()
    {
        projectileid = UnityEngine.Random.Range(1, max);
        objects[projectileid].SetActive(true);
    }
}
