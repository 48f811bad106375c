/*
 * StartSlipping untags the peel and starts a five-second countdown that Update runs down;
 * StopSlipping destroys it.
 */
using UnityEngine;

public class BananaPeel : MonoBehaviour
{
	public float stopdelay;

	void Update()
	{
		if (stopdelay > 0)
		{
			stopdelay -= 1 * Time.deltaTime;
		}
	}

	public void StartSlipping()
	{
		gameObject.tag = "Untagged"; // one slipper a peel
		stopdelay = 5;
	}

	public void StopSlipping()
	{
		Destroy(gameObject);
	}
}
