/*
 * Once gc.exits equals 3, the Player entering this trigger sends delet to boss point exitid. The
 * trigger then destroys itself so this fires only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossFightStartScript : MonoBehaviour
{
    public DeleteAi delet;
    public GameController gc;
    public int exitid;
    private void OnTriggerEnter(Collider other)
    {
        if (other.name=="Player" && gc.exits==3){
            delet.GoToBossPoint(exitid);
            Destroy(gameObject);
        }
    }
}
