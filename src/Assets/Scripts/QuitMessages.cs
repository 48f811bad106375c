/*
 * Each time it is enabled, one index from 0 to 7 is used for both arrays, so each icon stays
 * paired with its text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuitMessages : MonoBehaviour
{
    public Image icon;
    public TMP_Text quittext;
    public Sprite[] sprites;
    public string[] texts;
    private void OnEnable()
    {
        int random = Random.Range(0, 8);
        icon.sprite = sprites[random];
        quittext.text = texts[random];
    }
}
