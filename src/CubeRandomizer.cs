/*
 * Applies one random effect each time Randomize is called. A first roll picks one of eight groups:
 * player movement, player status, Hai, Kon, Ben, Troom, the remaining agents, and world events.
 * Most groups then make a second roll to choose the exact change. Every outcome plays the same
 * sound once and writes a sentence into randomtext describing what changed. Effects act directly
 * on the referenced scripts and NavMeshAgents and stay in place until something else changes them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.AI;

public class CubeRandomizer : MonoBehaviour
{
    public PlayerControlScript ps;
    public StatusEffectController sec;

    public HaiAi hai;
    public KonAi kon;
    public NavMeshAgent konagent;
    public BenAi ben;
    public NavMeshAgent benagent;
    public SabriAi sabri;
    public NavMeshAgent sabriagent;
    public NavMeshAgent hansyagent;
    public NavMeshAgent davidagent;
    public PurplyAi purply;
    public NavMeshAgent purplyagent;

    public GameObject[] projectiles;

    public InventoryScript inv;
    public GameObject horse;
    public Transform[] horsespawns;

    public GameObject texto;

    public TMP_Text randomtext;

    public AudioSource audioplayer;
    public AudioClip sfx;

    private void Start()
    {
        texto.SetActive(true);
    }

    public void Randomize()
    {
        // The integer overload of Random.Range excludes its upper bound, so rng runs from 0 to 7
        // and each group has a 1 in 8 chance. The inner integer rolls below follow the same rule.
        int rng = Random.Range(0, 8);
        audioplayer.PlayOneShot(sfx);

        if (rng == 0)
        {
            // Offsets are added, not assigned, so repeated rolls drift these values further and
            // can push them below zero; a speed of 10 with a roll of -4.2 becomes 5.8.
            ps.speed += Random.Range(-5f, 5f);
            ps.sprintSpeed += Random.Range(-5f, 5f);
            ps.slowSpeed += Random.Range(-5f, 5f);
            randomtext.text = "Your speed has been randomised.";
        }
        else if (rng == 1)
        {
            int rng2 = Random.Range(0, 3);
            if (rng2 == 0)
            {
                // Unlike the signed offsets in the first group, this multiplier gain is always
                // positive, between 0.1 and 5.
                ps.speedmultiplier += Random.Range(0.1f, 5f);
                sec.StartVisualizer(1, false);
                randomtext.text = "You gained a random amount of speed!";
            }
            else if (rng2 == 1)
            {
                // Float ranges include both bounds. Each status effect here passes its own
                // visualizer index (1, 2 or 3) together with false.
                ps.GetDizzy(Random.Range(0.1f, 30f), Random.Range(-2.5f, 2.5f));
                sec.StartVisualizer(2, false);
                randomtext.text = "You started spinning for a random amount of time.";
            }
            else if (rng2 == 2)
            {
                ps.TurnInvisible(Random.Range(0.1f, 60f));
                sec.StartVisualizer(3, false);
                randomtext.text = "You turned invisible for a random amount of time!";
            }
        }
        else if (rng == 2)
        {
            int rng2 = Random.Range(0, 3);
            if (rng2 == 0)
            {
                // The roll is signed, so DecreaseDelay can receive a negative value, which the
                // message describes as anger changing either way.
                hai.DecreaseDelay(Random.Range(-0.3f, 0.3f));
                randomtext.text = "Hai's anger changed by a random value.";
            }
            else if (rng2 == 1)
            {
                hai.TempDelayDecrease(Random.Range(0.3f, 1f));
                randomtext.text = "Hai gained a random amount of temporary anger.";
            }
            else if (rng2 == 2)
            {
                // The two branches cover both states of the flag, so every call that lands here
                // toggles Hai's endless setting.
                if (hai.endless == false)
                {
                    hai.endless = true;
                    randomtext.text = "Hai thinks it's endless mode now.";
                }
                else if (hai.endless == true)
                {
                    hai.endless = false;
                    randomtext.text = "Hai realised it's not endless mode.";
                }
            }
        }
        else if (rng == 3)
        {
            int rng2 = Random.Range(0, 3);
            if (rng2 == 0)
            {
                konagent.speed += Random.Range(-5f, 5f);
                randomtext.text = "Kon gained a random amount of speed.";
            }
            else if (rng2 == 1)
            {
                kon.detentiontimespeed += Random.Range(-1.0f, 1.0f);
                randomtext.text = "The speed of Kon's grounding time has changed by a random amount";
            }
            else if (rng2 == 2)
            {
                // Toggling angry also swaps which of Kon's two sprites is active, keeping the
                // visible sprite in step with the flag.
                if (kon.angry == false)
                {
                    kon.angry = true;
                    kon.normalsprite.SetActive(false);
                    kon.angrysprite.SetActive(true);
                    randomtext.text = "Kon is suddenly mad.";
                }
                else if (kon.angry == true)
                {
                    kon.angry = false;
                    kon.normalsprite.SetActive(true);
                    kon.angrysprite.SetActive(false);
                    randomtext.text = "Kon is no longer mad!";
                }
            }
        }
        else if (rng == 4)
        {
            int rng2 = Random.Range(0, 2);
            if (rng2 == 0)
            {
                // Adds up to 10 in either direction to the agent's current speed, twice the
                // player's offset range.
                benagent.speed += Random.Range(-10f, 10f);
                randomtext.text = "Ben's speed changed by a random amount!";
            }
            else if (rng2 == 1)
            {
                // Unlike the speed rolls, the delay is replaced outright with a fresh value rather
                // than offset.
                ben.chasedelay = Random.Range(0.1f, 30f);
                randomtext.text = "Ben's delay has been randomised.";
            }
        }
        else if (rng == 5)
        {
            int rng2 = Random.Range(0, 2);
            if (rng2 == 0)
            {
                sabriagent.speed += Random.Range(-10f, 10f);
                randomtext.text = "Troom's speed changed by a random amount.";
            }
            else if (rng2 == 1)
            {
                // The value is assigned, not added, and the range starts at 0, so the cleaning
                // delay can become zero.
                sabri.cleaningdelay = Random.Range(0f, 100f);
                randomtext.text = "Troom's cleaning delay has been randomised";
            }
        }
        else if (rng == 6)
        {
            int rng2 = Random.Range(0, 3);
            if (rng2 == 0)
            {
                hansyagent.speed += Random.Range(-10f, 10f);
                randomtext.text = "Kathy's speed changed by a random amount.";
            }
            else if (rng2 == 1)
            {
                davidagent.speed += Random.Range(-10f, 10f);
                randomtext.text = "David's speed changed by a random amount.";
            }
            else if (rng2 == 2)
            {
                // A third roll splits this branch, so each Purply outcome has a 1/8 × 1/3 × 1/2 =
                // 1/48 chance per call.
                int rng3 = Random.Range(0, 2);
                if (rng3 == 0)
                {
                    purplyagent.speed += Random.Range(-10f, 10f);
                    randomtext.text = "Purply's speed changed by a random amount.";
                }
                else if (rng3 == 1)
                {
                    purply.anger += Random.Range(-1f, 1f);
                    randomtext.text = "Purply's anger changed by a random amount.";
                }
            }
        }
        else if (rng == 7)
        {
            // Four world outcomes, each with a 1 in 32 overall chance; one of them only shows a
            // message.
            int rng2 = Random.Range(0, 4);
            if (rng2 == 0)
            {
                randomtext.text = "Spawned random projectiles in random places";
                // Because this is an integer range, 5 to 14 projectiles are spawned.
                int toSpawn = Random.Range(5, 15);
                for (int i = 0; i < toSpawn; i++)
                {
                    // Each spawn picks any prefab in projectiles and places it at height 3, with x
                    // from -310 to 259 and z from -150 to 569. It gets a yaw from -360 to 359
                    // degrees. If projectiles were empty, the index would throw.
                    Instantiate(projectiles[Random.Range(0,projectiles.Length)], new Vector3(Random.Range(-310, 260), 3, Random.Range(-150, 570)), Quaternion.Euler(0, Random.Range(-360, 360), 0));
                }
            }
            else if (rng2 == 1)
            {
                // Gives the inventory item id 13 through the same Collect call that pickups use.
                inv.Collect(13);
                randomtext.text = "big L";
            }
            else if (rng2 == 2)
            {
                randomtext.text = "Nothing happened.";
            }
            else if (rng2 == 3)
            {
                // Reaches the banana spawner through the inventory's GameController reference.
                inv.gc.bananas.SpawnMore();
                randomtext.text = "Spawned more banana peels";
            }
        }
    }
}
