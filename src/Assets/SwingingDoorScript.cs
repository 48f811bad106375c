/*
 * Lock enables the blocking collider for 15 seconds; Update counts down while locked, then unlocks
 * and disables the collider. DavidLock sets 18.
 */
using UnityEngine;

public class SwingingDoorScript : MonoBehaviour
{
	public bool locked;
	public BoxCollider collision;
	private float delay;

	void Update()
	{
		if (delay > 0 && locked)
		{
			delay -= 1 * Time.deltaTime;
		}
		else if (delay <= 0 && locked)
		{
			locked = false;
			collision.enabled = false;
		}
	}

	public void Lock()
	{
		locked = true;
		delay = 15;
		collision.enabled = true;
	}

	public void DavidLock()
	{
		Lock();
		delay = 18; // 3 seconds of fiddling, then locked like the item
	}
}
