/*
 * SpawnMore places a copy of peel at each spawn point with a one-in-three chance.
 */
using UnityEngine;

public class BananaSpawner : MonoBehaviour
{
	public GameObject peel;
	public Transform[] spawnpoints;

	public void SpawnMore()
	{
		foreach (Transform spawn in spawnpoints)
		{
			if (Random.Range(0, 3) == 0)
			{
				Instantiate(peel, spawn.position, spawn.rotation);
			}
		}
	}
}
