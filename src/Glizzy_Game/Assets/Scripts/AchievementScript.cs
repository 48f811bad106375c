/*
 * Fills in an achievement's name, description and icon at Start, but only when the PlayerPrefs
 * entry under id equals 1; otherwise the UI keeps whatever it already shows.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AchievementScript : MonoBehaviour
{
    public TMP_Text nametext;
    public TMP_Text desctext;
    public Image iconimg;

    public string id;
    public string namee;
    public string desc;
    public Sprite icon;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey(id) && PlayerPrefs.GetInt(id) == 1)
        {
            nametext.text = namee;
            desctext.text = desc;
            iconimg.sprite = icon;
        }
    }
}
