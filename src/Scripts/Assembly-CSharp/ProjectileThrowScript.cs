/*
 * Shows the model in objects that matches a thrown item's id.
 */
using UnityEngine;

public class ProjectileThrowScript : MonoBehaviour
{
    public GameObject[] objects;
    public void Yeah(int id)
    {
        objects[id].SetActive(true);
    }
}
