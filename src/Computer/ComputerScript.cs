/*
 * Toggles a clickable computer on and off when the player clicks it from close range. Each toggle
 * swaps the sprite and moves a shared counter on the GameController. Start caches the camera
 * tagged MainCamera, and Update runs the click test every frame.
 */
using UnityEngine;

public class ComputerScript : MonoBehaviour
{
    public Transform player;
    private Camera cam;
    public GameController gc;
    public GameObject screen;
    public Sprite[] computer;
    public SpriteRenderer render;

    private void Start()
    {
        // Scans every GameObject in the scene; if several carry the MainCamera tag, the last one
        // the loop reaches is kept.
        foreach (GameObject finder in FindObjectsOfType<GameObject>())
        {
            if (finder.tag == "MainCamera")
            {
                cam = finder.GetComponent<Camera>();
            }
        }
    }

    private void Update()
    {
        // A click counts only when the game is unpaused, the cached camera is enabled, a ray
        // through the screen centre hits this object, and the player is within 13 units.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && cam.enabled && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out var hit) && hit.transform == transform && Vector3.Distance(player.position, transform.position) < 13)
        {
            if (!screen.activeSelf)
            {
                screen.SetActive(true);
                render.sprite = computer[1];
                // Each toggle moves gc.computerson by one: up when the screen is shown, down when
                // it is hidden.
                gc.computerson++;
            }
            else if (screen.activeSelf)
            {
                screen.SetActive(false);
                render.sprite = computer[0];
                gc.computerson--;
            }
        }
    }
}
