/*
 * When the Player enters, calls GoToRoom on hai with room and line, then destroys itself so it
 * fires once.
 */
using UnityEngine;

public class TutorialRoomTrigger : MonoBehaviour
{
	public TutorialHai hai;
	public Transform room;
	public int line;
	private void OnTriggerEnter(Collider other)
	{
		if (other.name == "Player")
		{
			hai.GoToRoom(room, line);
			Destroy(gameObject);
		}
	}
}
