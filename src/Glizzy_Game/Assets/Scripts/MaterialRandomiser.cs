/*
 * Picks one random index in the range 0 to max−1 and uses it for the front material from colors
 * and for both sides from sidecolors, so both arrays need at least max entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MaterialRandomiser : MonoBehaviour
{
    public MeshRenderer front, left, right;
    private int mario;

    public Material[] colors;
    public Material[] sidecolors;
    public int max;

    // Start is called before the first frame update
    void Start()
    {
        mario = Random.Range(0, max);

        front.material = colors[mario];
        left.material = sidecolors[mario];
        right.material = sidecolors[mario];
    }
}
