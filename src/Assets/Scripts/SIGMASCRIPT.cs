/*
 * Every two seconds it moves thingy to a random spot within 0 to 1000 by 0 to 500 and plays the
 * sound. It then adds an active copy of sigema there as a child, using one of the first seven
 * sigmas sprites.
 */
using UnityEngine;

public class SIGMASCRIPT : MonoBehaviour
{
    private float delay = 2;
    public AudioSource sound;
    public GameObject sigema;
    public Sprite[] sigmas;
    public Transform thingy;
    public float posx;
    public float posy;

	void Update ()
    {
		if (delay > 0)
        {
            delay -= 1 * Time.deltaTime;
        }
        else if (delay <= 0)
        {
            delay = 2;
            posx = Random.Range(0f, 1000f);
            posy = Random.Range(0f, 500f);
            thingy.position = new Vector3(posx, posy, 0);
            sound.PlayOneShot(sound.clip);
            GameObject sig = Instantiate(sigema, thingy.position, thingy.rotation);
            sig.transform.SetParent(gameObject.transform);
            sig.GetComponent<UnityEngine.UI.Image>().sprite = sigmas[Random.Range(0, 7)];
            sig.SetActive(true);
        }
	}
}
