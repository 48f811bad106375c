/*
 * Trigger at a level exit. When the player enters after collecting every meme, it closes the
 * exit's wall and reports the exit to gc once. In normal mode this works for the first three
 * exits. A fourth works only with debughellmode. OpenBackUp and Close let other code reopen the
 * exit or mark it as taken.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour
{
    public GameController gc;
    public GameObject wall;
    public bool exitget;
    public bool purgatorymode;

    #region Purgatory

    public GameObject bosstrigger;

    #endregion

    private void OnTriggerEnter(Collider other)
    {
        // exitget stops repeat entries from counting the same exit twice. Endless mode never
        // counts exits through this branch.
        if (other.name == "Player" && (gc.memes == gc.maxmemes) && (gc.exits < 3) && exitget == false && gc.endless == false)
        {
            exitget = true;
            wall.SetActive(true);
            gc.GetExit();

            if (purgatorymode == true)
            {
                // In purgatory mode, the boss trigger is removed. gc.deletenpc is marked as having
                // heard the player, with heardelay 20, and sent to this exit.
                Destroy(bosstrigger);
                gc.deletenpc.heardelay = 20;
                gc.deletenpc.heardplayer = true;
                gc.deletenpc.agent.SetDestination(transform.position);
            }
        }
        else if (other.name == "Player" && (gc.memes == gc.maxmemes) && (gc.exits == 3) && exitget == false && gc.debughellmode == true)
        {
            exitget = true;
            wall.SetActive(true);
            gc.GetExit();
        }
    }

    /// <summary>
    /// Clears exitget, so the same trigger can count again on the next entry.
    /// </summary>
    public void OpenBackUp()
    {
        exitget = false;
        wall.SetActive(false);
    }

    public void Close()
    {
        exitget = true;
        wall.SetActive(true);
    }
}
