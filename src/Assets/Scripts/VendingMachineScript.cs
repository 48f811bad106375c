/*
 * A vending machine with limited stock. OnEnable picks its face and item (when random) and rolls
 * the starting stock. LoseStock spawns an active copy of item at itempos and counts down, and a
 * VendingMachinePerson entering the trigger adds one. At 0 the object is retagged OutOfStock and
 * outoforder is shown; a restock from 0 reverses both.
 */
using UnityEngine;

public class VendingMachineScript : MonoBehaviour
{
    public int machineid;
    public int stock;
    public bool infstock;
    public bool random;
    public GameObject item;
    public GameObject outoforder;
    public Transform itempos;
    public PickupScript itemscript;
    public MeshRenderer face;
    public Material[] machinematerials;

    void OnEnable()
    {
        if (random)
        {
            // Integer Random.Range excludes the top, so machineid is 0, 1 or 2. Values 0 and 1 fix
            // the pickup to ids 3 and 2; 2 only changes the face.
            machineid = Random.Range(0, 3);
            face.material = machinematerials[machineid];
            if (machineid == 0)
            {
                itemscript.random = false;
                itemscript.sprite.sprite = itemscript.itemsprites[3];
                itemscript.id = 3;
            }
            else if (machineid == 1)
            {
                itemscript.random = false;
                itemscript.sprite.sprite = itemscript.itemsprites[2];
                itemscript.id = 2;
            }
        }
        if (!infstock)
        {
            stock = Random.Range(1, 4);
        }
        // Range(1, 4) gives 1 to 3. HardMode applies this even to infinite machines, and
        // EndlessMode, checked last, overrides with 1 to 5.
        if (PlayerPrefs.HasKey("HardMode") && PlayerPrefs.GetInt("HardMode") == 1)
        {
            infstock = false;
            stock = Random.Range(1, 4);
        }
        if (PlayerPrefs.HasKey("EndlessMode") && PlayerPrefs.GetInt("EndlessMode") == 1)
        {
            infstock = false;
            stock = Random.Range(1, 6);
        }
    }
    void Update()
    {
        // Restocking can push stock past 5; this clamps it on the next frame.
        if(stock > 5)
        {
            stock = 5;
        }
    }
    public void LoseStock()
    {
        Instantiate(item, itempos.position, itempos.rotation).SetActive(true);
        if (!infstock)
        {
            stock -= 1;
            if (stock == 0)
            {
                gameObject.tag = "OutOfStock";
                outoforder.SetActive(true);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "VendingMachinePerson")
        {
            if (stock == 0)
            {
                gameObject.tag = "VendingMachine";
                outoforder.SetActive(false);
            }
            stock += 1;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
