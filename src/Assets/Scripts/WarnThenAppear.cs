using UnityEngine;

/// <summary>
/// Shows the warning for delay seconds, then the damaging part for 1 s, then destroys itself.
/// </summary>
public class WarnThenAppear : MonoBehaviour
{
    public float delay;
    public bool shrinkall3axes;
    bool ok; // This is a bool!
    public GameObject warning;
    public GameObject damage;
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        delay -= 1 * Time.deltaTime;
        if (delay <= 0 && !ok)
        {
            ok = true;
            delay = 1; // This means that the laser will stay for 1 second
            warning.SetActive(false);
            damage.SetActive(true);
        }
        if (delay <= 0 && ok)
        {
            Destroy(gameObject);
        }
        // Shrinks 5 units per second on y and z, and on x when shrinkall3axes is set, until y is
        // no more than 0.1.
        if (ok && damage.transform.localScale.y > 0.1f)
        {
            if (!shrinkall3axes)
            {
                damage.transform.localScale -= new Vector3(0f, 5f, 5f) * Time.deltaTime;
            }
            else if (shrinkall3axes)
            {
                damage.transform.localScale -= new Vector3(5f, 5f, 5f) * Time.deltaTime;
            }
        }
    }
}
