/*
 * Shows a mode's image, title and play button at Start when its PlayerPrefs flag is 1; otherwise
 * the locked visuals stay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeUnlock : MonoBehaviour
{
    public Sprite modeimage;
    public Sprite modetext;
    public Image img;
    public Image txt;
    public GameObject playbutton;
    public GameObject bossbutton;
    public string playerprefname;
    // Start is called before the first frame update
    void Start()
    {
        // "delete" makes this read purgatorymode instead: 1 unlocks the mode and 2 also reveals
        // bossbutton. Any other value or a missing key leaves it locked.
        if (playerprefname != "delete")
        {
            if (PlayerPrefs.HasKey(playerprefname) && PlayerPrefs.GetInt(playerprefname) == 1)
            {
                img.sprite = modeimage;
                txt.sprite = modetext;
                playbutton.SetActive(true);
            }
        }
        else if (playerprefname == "delete")
        {
            if (PlayerPrefs.GetInt("purgatorymode") == 1)
            {
                img.sprite = modeimage;
                txt.sprite = modetext;
                playbutton.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("purgatorymode") == 2)
            {
                img.sprite = modeimage;
                txt.sprite = modetext;
                playbutton.SetActive(true);
                bossbutton.SetActive(true);
            }
        }
    }
}
