/*
 * A breakable window. Break swaps both faces to broken materials, plays the sound and a subtitle,
 * disables the collision object and sets this object and both faces to Untagged. A trigger entry
 * by anything tagged BreakWindows or Delete calls Break unless the window is already broken or
 * indestructible; Break itself checks neither flag. Once gc.hardmode is true, Update makes a
 * single coin flip that may set indestructible.
 */
using UnityEngine;

public class WindowScript : MonoBehaviour
{
    public MeshRenderer front;
    public MeshRenderer back;
    public GameObject frontobj;
    public GameObject backobj;
    public Material frontbroken;
    public Material backbroken;
    public GameObject collision;
    public AudioSource breaksfx;
    bool broken;
    public bool indestructible;
    public GameController gc;
    bool ok;

    void Update()
    {
        // The ok flag makes the roll happen once, on the first frame that gc.hardmode is true;
        // integer Range(0, 2) gives 0 or 1.
        if (gc.hardmode && !ok)
        {
            ok = true;
            int i = Random.Range(0, 2);
            if (i == 1)
            {
                indestructible = true;
            }
        }
    }
    public void Break()
    {
        broken = true;
        breaksfx.Play();
        gc.sm.Add3DSubtitle("*SMASH!*", 1.1f, Color.white, transform);
        front.material = frontbroken;
        back.material = backbroken;
        collision.SetActive(false);
        gameObject.tag = "Untagged";
        frontobj.tag = "Untagged";
        backobj.tag = "Untagged";
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "BreakWindows" && !broken && !indestructible)
        {
            Break();
        }
        else if (other.tag == "Delete" && !broken && !indestructible)
        {
            Break();
        }
    }
}
