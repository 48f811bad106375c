/*
 * Drives the music room. PlaySong starts a clip, fills the title, type and composer labels, stores
 * the bpm that the spinning notes read and tints the ambient light. Update resets all of that when
 * the clip ends and returns to scene 1 on Escape. It also cycles the song-type pages with Q and E.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MusicTvScript : MonoBehaviour
{
    public AudioSource musicplayer;
    public bool playingsong;
    public int currentbpm;
    public int currentsongtype = 1;

    public TMP_Text songtitle;
    public TMP_Text songtype;
    public TMP_Text composedby;
    public TMP_Text songtypetext;

    public string[] songtypenames;
    public GameObject[] songtypes;

    public GameObject notes;

    void Update()
    {
        // The reset only runs while time is moving, so it is held off while timeScale is 0.
        if (musicplayer.isPlaying == false && playingsong == true && Time.timeScale != 0)
        {
            playingsong = false;
            songtitle.text = "Nothing";
            songtype.text = "Nothing theme";
            composedby.text = "Composed by: Nobody";
            notes.SetActive(false);
            RenderSettings.ambientLight = Color.white;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(1);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            // Song types use indices 1 to 4, so index 0 of songtypes and songtypenames is never
            // reached by this cycling. E steps forward, wraps from 4 to 1 and hides the page it
            // leaves.
            if (currentsongtype < 4)
            {
                currentsongtype++;
                songtypes[currentsongtype].SetActive(true);
                songtypes[currentsongtype - 1].SetActive(false);
                songtypetext.text = "<Q " + songtypenames[currentsongtype] + " E>";
            }
            else if (currentsongtype == 4)
            {
                currentsongtype = 1;
                songtypes[currentsongtype].SetActive(true);
                songtypes[4].SetActive(false);
                songtypetext.text = "<Q " + songtypenames[currentsongtype] + " E>";
            }
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q mirrors E, stepping back and wrapping from 1 to 4.
            if (currentsongtype > 1)
            {
                currentsongtype--;
                songtypes[currentsongtype].SetActive(true);
                songtypes[currentsongtype + 1].SetActive(false);
                songtypetext.text = "<Q " + songtypenames[currentsongtype] + " E>";
            }
            else if (currentsongtype == 1)
            {
                currentsongtype = 4;
                songtypes[currentsongtype].SetActive(true);
                songtypes[1].SetActive(false);
                songtypetext.text = "<Q " + songtypenames[currentsongtype] + " E>";
            }
        }
    }

    public void PlaySong(AudioClip track, string title, string type, string composer, int bpm, Color32 songcolor)
    {
        musicplayer.clip = track;
        musicplayer.Play();
        playingsong = true;

        songtitle.text = title;
        songtype.text = type;
        composedby.text = "Composed by: " + composer;
        
        this.currentbpm = bpm;
        notes.SetActive(true);

        // Color32 converts implicitly to the Color that ambientLight expects.
        RenderSettings.ambientLight = songcolor;
    }
}
