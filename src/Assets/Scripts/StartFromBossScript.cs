/*
 * Reads the StartFromBoss preference at scene start to skip ahead. Value 1 sends the first-phase
 * boss to its boss point with the alternative intro. Value 2 sets up phase 2 directly and destroys
 * the first-phase boss. Both paths remove level triggers, move the player to the arena and reset
 * the preference to 0, so a normal load starts from the beginning.
 */
using UnityEngine;

public class StartFromBossScript : MonoBehaviour {
    public DeleteAi delete;
    public AudioClip altbossintro;
    public Transform playerpos;
    public CharacterController cc;
    public GameController gc;
    public GameObject[] triggers;
    public DeletePhase2Ai del;
    public GameObject ui;
    void Start ()
    {
        if (PlayerPrefs.GetInt("StartFromBoss") == 1)
        {
            delete.introline = altbossintro;
            delete.altvoiceline = true;
            delete.GoToBossPoint(2);
            gc.finale = true;
            gc.exits = 1;
            Destroy(triggers[0]);
            Destroy(triggers[1]);
            Destroy(triggers[2]);
            // The controller is switched off around the teleport because an enabled
            // CharacterController would override the direct position change.
            cc.enabled = false;
            playerpos.position = new Vector3(5, playerpos.position.y, 435);
            cc.enabled = true;
            PlayerPrefs.SetInt("StartFromBoss", 0);
        }
        else if (PlayerPrefs.GetInt("StartFromBoss") == 2) // Omega Delete
        {
            // PlayerHealthController writes value 2 when the player dies in phase 2, so a retry
            // resumes here.
            del.start = true;
            delete.music[2].Play();
            gc.finale = true;
            gc.exits = 1;
            Destroy(triggers[0]);
            Destroy(triggers[1]);
            Destroy(triggers[2]);
            Destroy(triggers[3]);
            ui.SetActive(false);
            delete.cambop.enabled = true;
            del.party = delete.party;
            delete.healthbars[0].SetActive(false);
            delete.healthbars[1].SetActive(true);
            delete.healthbars[2].SetActive(true);
            del.phase2stuff.SetActive(true);
            delete.items.SetActive(false);
            delete.barriers.SetActive(true);
            delete.bossui.SetActive(true);
            delete.holder.SetActive(true);
            delete.player.hasflashlight = false;
            delete.player.flashlight.enabled = false;
            delete.playerlight.enabled = true;
            if (!gc.speedy)
            {
                // Walking, sprinting and slow speeds are all set to one fixed fight speed.
                delete.player.speed = 30;
                delete.player.sprintSpeed = 30;
                delete.player.slowSpeed = 30;
            }
            else if (gc.speedy)
            {
                delete.player.speed = 80;
                delete.player.sprintSpeed = 80;
                delete.player.slowSpeed = 80;
            }
            delete.cambop.beatlength = .3243f;
            delete.cambop.enabled = true;
            RenderSettings.ambientLight = new Color32(60, 14, 17, 0);
            cc.enabled = false;
            playerpos.position = new Vector3(5, playerpos.position.y, 435);
            cc.enabled = true;
            Destroy(delete.gameObject);            
            PlayerPrefs.SetInt("StartFromBoss", 0);
        }
    }
}
