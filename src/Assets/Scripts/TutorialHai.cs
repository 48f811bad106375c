using TMPro;
using UnityEngine;
using UnityEngine.AI;

public class TutorialHai : MonoBehaviour
{
    /// <summary>
    /// Taken from this object in Start; GoToRoom uses it to walk to each destination.
    /// </summary>
    private NavMeshAgent agent;
    public AudioSource audioplayer;
    public GameController gc;
    /// <summary>
    /// Indexed by GoToRoom's voiceline argument before any subtitle check, so every index passed
    /// must lie inside this array.
    /// </summary>
    public AudioClip[] voicelines;
    /// <summary>
    /// Clips for PlayExtraLine; entry 0 also supplies its own length as that subtitle's duration.
    /// </summary>
    public AudioClip[] extralines;
    bool yummysnack = true;
    /// <summary>
    /// First string of the most recent chain, passed to RemoveSubtitle on the next call; it is null
    /// until the first line has played.
    /// </summary>
    string previous;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }
    void Update()
    {
        // Reads gc.inv.item at the index gc.inv.slotselected. Setting yummysnack before playing
        // the line stops the check from firing again on every following frame.
        if (!yummysnack && gc.inv.item[gc.inv.slotselected] == 2)
        {
            yummysnack = true;
            PlayExtraLine(0);
        }
    }
    public void GoToRoom(Transform target, int voiceline)
    {
        // Movement starts before the audio and subtitles, so the guide talks while walking.
        agent.SetDestination(target.position);
        audioplayer.clip = voicelines[voiceline];
        audioplayer.Play();
        // Runs before any branch below changes previous, so it still names the old chain here.
        gc.sm.RemoveSubtitle(previous);

        // Each branch sets previous to the first string of its chain and passes three arrays of
        // equal length: lines, durations and colours, all gc.charactercolors[0]. The six durations
        // here add up to 21.248.
        if (voiceline == 0)
        {
            previous = "Hey buddy! Welcome to the tutorial!";
            gc.sm.AddChained3DSubtitle(new string[] { "Hey buddy! Welcome to the tutorial!", "First of all, let's get the basic controls outta the way.", "So, obviously, you move with WASD. You already figured that out by yourself.", "And you can use shift to run. But watch your stamina!", "And lastly use left click to pick up or interact with objects!", "There will be a visual indicator whenever you can interact with something." }, new float[] { 2.549f, 3.001f, 5.3f, 3.633f, 3.525f, 3.24f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }

        // These are separate ifs, but the values are distinct, so at most one runs. An index above
        // 7 plays its clip without adding any subtitle.
        if (voiceline == 1)
        {
            previous = "Certain things in this game are randomised so that every playthrough won't be exactly the same,";
            gc.sm.AddChained3DSubtitle(new string[] { "Certain things in this game are randomised so that every playthrough won't be exactly the same,", "such as vending machines and items.", "If you wanna watch the randomisation in action go to that button over there and press it." }, new float[] { 4.575f, 1.727f, 3.798f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
        if (voiceline == 2)
        {
            previous = "Items can be used by pressing right click with one selected in your inventory.";
            gc.sm.AddChained3DSubtitle(new string[] { "Items can be used by pressing right click with one selected in your inventory.", "..And you can obviously scroll through the inventory with the mouse's scroll wheel.", "or the number buttons if you haven't figured that out yet.", "And there ARE certain items that can be used on specific objects", "If you are looking at an item's usable object it'll show the same visual indicator that it did for the door." }, new float[] { 3.858f, 3.673f, 2.887f, 3.333f, 4.960f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
        if (voiceline == 3)
        {
            previous = "An example of this is the very throwable looking rock.";
            gc.sm.AddChained3DSubtitle(new string[] { "An example of this is the very throwable looking rock.", "Just pick it up and throw it at that window over there!" }, new float[] { 3.446f, 2.124f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
        if (voiceline == 4)
        {
            previous = "Doing certain things counts as breaking the school rules.";
            gc.sm.AddChained3DSubtitle(new string[] { "Doing certain things counts as breaking the school rules.", "If my friend Kon spots you doing the things on the two posters next to me he will send you to detention." }, new float[] { 2.789f, 4.569f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
        if (voiceline == 5)
        {
            previous = "This room isn't really significant.";
            gc.sm.AddChained3DSubtitle(new string[] { "This room isn't really significant.", "It's just so you can learn how a few of the items work and play around with them.", "Not ALL the items in the game are in this room though,", "You're gonna have to find those other ones yourself." }, new float[] { 1.720f, 4.079f, 2.951f, 2.056f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
        if (voiceline == 6)
        {
            previous = "Okay, yeah so i kind of... lied..?";
            gc.sm.AddChained3DSubtitle(new string[] { "Okay, yeah so i kind of... lied..?", "That previous room IS kind of useful i guess.", "Uhh.. So, you see this laser door right? There is absolutely no way to get through it.", "But hey! You've got all these items in the other room,", "Why not use them to your advantage? There's definitely something you can use." }, new float[] { 2.387f, 3.064f, 4.420f, 2.626f, 3.800f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
            yummysnack = false;
        }
        if (voiceline == 7)
        {
            previous = "Alright, so obviously the goal is to collect all of the pages.";
            gc.sm.AddChained3DSubtitle(new string[] { "Alright, so obviously the goal is to collect all of the pages.", "I want you to collect this page and then run back to the exit before i catch you.", "Ready?" }, new float[] { 2.924f, 4.118f, 0.800f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
    }
    public void PlayExtraLine(int voiceline)
    {
        // Same order as GoToRoom but without movement; voiceline must be a valid index into
        // extralines.
        audioplayer.clip = extralines[voiceline];
        audioplayer.Play();
        gc.sm.RemoveSubtitle(previous);

        if (voiceline == 0)
        {
            previous = "...Yeah i don't think eating a cracker is going to deactivate the lasers, sorry.";
            // The duration comes from the clip's length rather than from a fixed number.
            gc.sm.Add3DSubtitle("...Yeah i don't think eating a cracker is going to deactivate the lasers, sorry.", extralines[0].length, gc.charactercolors[0], transform);
        }
        if (voiceline == 1)
        {
            previous = "There ya go!";
            // A chain of three lines whose durations add up to 6.85.
            gc.sm.AddChained3DSubtitle(new string[] { "There ya go!", "These things aren't just here to slow you down though.", "If you're smart enough with the usage of these, you could temporarily trap someone behind it." }, new float[] { 0.943f, 2.107f, 3.800f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, transform);
        }
    }
}
