using UnityEngine;

/// <summary>
/// Rolls one random value per scene load to trigger rare events.
/// </summary>
public class FunValue : MonoBehaviour
{
    public int funval;
    public GameObject bladlo;
    public GameObject[] someoneishere;
    /// <summary>
    /// Array positions for someone is here:
    /// [0] - Parent transform for who's here shenanigans
    /// [1] - The who's here text
    /// [2] - The I'm scary thing
    /// </summary>
    void Start ()
    {
        // Int range excludes the max, so values run 0–999998, and each exact value has about a
        // one-in-a-million chance.
        funval = Random.Range(0, 999999);
        if (funval == 500)
        {
            GameObject ok = Instantiate(bladlo);
            ok.name = "bladlo";
        }
        else if (funval > 1000 && funval < 1300 && PlayerPrefs.GetInt("spawnglitcheditem") != 1 && PlayerPrefs.GetInt("purgatorymode") < 1) // To prevent players get the glitched item and exit the game instead of playing
        {
            someoneishere[0].SetActive(true);
            someoneishere[1].SetActive(true);
        }
        // This check is separate from the chain above and only needs purgatorymode below 2.
        if (funval == 60000 && PlayerPrefs.GetInt("purgatorymode") < 2) // "who's here" but for the last boss
        {
            someoneishere[0].SetActive(true);
            someoneishere[2].SetActive(true);
        }
    }
}
