/*
 * Unlocks an achievement once by storing a 1 in PlayerPrefs under its id plus one, so id 0 is
 * achievement1. It shows the name in a popup that Update hides five seconds later.
 */
using UnityEngine;
using TMPro;

public class AchievementController : MonoBehaviour
{
	public GameObject popup;
	public TMP_Text popuptext;
	public string[] achievementnames;

	private float delay;

	public void Achievement(int id)
	{
		if (PlayerPrefs.GetInt("achievement" + (id + 1)) != 1)
		{
			PlayerPrefs.SetInt("achievement" + (id + 1), 1);
			popuptext.text = achievementnames[id];
			popup.SetActive(true);
			delay = 5;
		}
	}

	void Update()
	{
		if (delay > 0)
		{
			delay -= 1 * Time.deltaTime;
			if (delay <= 0)
			{
				popup.SetActive(false);
			}
		}
	}
}
