using UnityEngine;
using TMPro;


public class EndlessHighScore : MonoBehaviour
{
    public TMP_Text texto;

    // Start is called before the first frame update
    void Start()
    {
        // With no saved score, the label keeps its scene text.
        if (PlayerPrefs.HasKey("EndlessScore"))
        {
            texto.text = "Highest memes collected: " + PlayerPrefs.GetInt("EndlessScore").ToString();
        }
    }

    
}
