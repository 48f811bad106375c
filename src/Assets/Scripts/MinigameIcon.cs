/*
 * On a left click while unpaused, casts a ray from the screen centre; if it hits this icon, tagged
 * MinigameIcon and within 13 units of player, it passes the icon's name, description, colour and
 * game number to mc.ShowUI.
 */
using UnityEngine;

public class MinigameIcon : MonoBehaviour
{
    public Transform player;
    public Camera cam;
    public MiniigameController mc;
    public int game;
    public string namee;
    public string desc;
    public Color32 bgcolor;
    private void Start()
    {
        cam = Camera.main;
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled &&
            Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit)
            && hit.transform.tag == "MinigameIcon" && Vector3.Distance(player.position, transform.position) < 13f
            && hit.transform == transform)
        {
            mc.ShowUI(namee, desc, bgcolor, game);
        }
    }
}
