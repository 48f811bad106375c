/*
 * Shows the best rank saved under playerpref, using the stored number as an index into ranks; a
 * missing key leaves the text unchanged.
 */
using TMPro;
using UnityEngine;

public class RankScript : MonoBehaviour
{
    public string playerpref = "storyrank";
    public TMP_Text texto;
    public string[] ranks;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey(playerpref))
        {
            int status = PlayerPrefs.GetInt(playerpref);
            texto.text = "Your current best rank on this mode: " + ranks[status];
        }
    }
}
