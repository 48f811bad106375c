/*
 * A floor button for one song. Stepping on it plays the song unless that same clip is already
 * playing, and its sprite colour becomes the room's light. The button shows its pressed sprite
 * until the collider leaves.
 */
using UnityEngine;

public class SongButton : MonoBehaviour
{
    public MusicTvScript tv;
    public SpriteRenderer sprite;
    public Sprite[] buttons;
    public AudioClip song;
    public int songbpm;
    public string songname;
    public string songtype;
    public string songcomposer;

    private void OnTriggerEnter(Collider other)
    {
        if (tv.musicplayer.clip != song)
        {
            tv.PlaySong(song, songname, songtype, songcomposer, songbpm, sprite.color);
        }
        else if (tv.musicplayer.clip == song && !tv.musicplayer.isPlaying)
        {
            tv.PlaySong(song, songname, songtype, songcomposer, songbpm, sprite.color);
        }
        sprite.sprite = buttons[1];
    }

    private void OnTriggerExit(Collider other)
    {
        sprite.sprite = buttons[0];
    }
}
