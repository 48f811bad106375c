/*
 * Manages a four-slot item inventory. Update turns the scroll wheel and number keys into slot
 * selection, a right click calls Use on the selected slot, and Collect fills slots as items are
 * picked up. Slots are numbered 1 to 4, so index 0 of the slot arrays is never selected. Item id 0
 * means empty and also indexes the empty sprite and name. Using an item can mark rulebreak entries
 * for a short guilt time, start a timed tape or a two-stage teleport that Update finishes, and
 * award points. YIPPIE adds party effects whose confetti is hidden again by the teleport cleanup
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventoryScript : MonoBehaviour
{
    public Transform selection;
    /// <summary>
    /// Always 1 to 4, and used as the index into slots, items and item.
    /// </summary>
    public int slotselected = 1;
    public bool party;
    public int itemsused;

    /// <summary>
    /// Time left before the wheel can move the selection again. The 0.05 default only delays the
    /// very first scroll, because every scroll reloads it from actualscrolldelay.
    /// </summary>
    public float scrolldelay = 0.05f;

    private int buddiesspawned;

    /// <summary>
    /// When true, used items stay in their slot and can be used again.
    /// </summary>
    public bool infinite;

    /// <summary>
    /// Item id per slot, read at indices 1 to 4. The id also indexes itemnames, itemsprites and
    /// itemsfx, so those arrays must cover every id in use.
    /// </summary>
    public int[] item;

    public Transform[] slots;
    public Image[] items;

    public string[] itemnames;
    public Sprite[] itemsprites;
    public AudioClip[] itemsfx;

    public AudioClip partypopper;

    public GameObject confetti;

    public GameObject sodasplash;
    public GameObject rockthrow;

    public GameObject freezeray;

    public GameObject myblob;

    public GameObject tpparticles;
    public BoxCollider smoke;
    public GameObject peel;

    /// <summary>
    /// Countdown that hides teleport particles and confetti. It is parked at -50 after the cleanup
    /// so the cleanup runs once per countdown.
    /// </summary>
    private float tpdelay;

    public AudioSource teleportsfx;
    public bool teleporting;
    public Transform[] teleportspawns;

    public AudioClip[] tpsounds;

    public TMP_Text text;

    public AudioSource audioplayer;
    public AudioClip collectsfx;

    public AudioSource tapeplayeraudio;
    public bool tapeplaying;

    private float tapedelay;

    /// <summary>
    /// Reload value for scrolldelay. It stays 0, so scrolling is unthrottled, when no
    /// invscrollspeed preference exists.
    /// </summary>
    private float actualscrolldelay;

    public Transform playercamera;
    public Transform player;
    public CharacterController cc;

    public PlayerControlScript playerscript;
    public AchievementController ac;
    public GameController gc;
    public StatusEffectController sec;

    /// <summary>
    /// Broken-rule flags set by items 3 and 4 and by BreakRule. Update clears them only after
    /// rulebreakdelay runs out.
    /// </summary>
    public bool[] rulebreak;

    private bool evil;
    private float rulebreakdelay;

    public HaiAi hai;
    public GameObject characters;

    public SpriteRenderer tapeplayersprite;
    public Sprite tapeplayerclosed;

    private void Start()
    {
        if (PlayerPrefs.HasKey("invscrollspeed"))
        {
            actualscrolldelay = PlayerPrefs.GetFloat("invscrollspeed");
        }
    }

    private void Update()
    {
        // Wheel up selects the previous slot and wheel down the next, at most once per
        // scrolldelay. Both wrap between 1 and 4.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && scrolldelay <= 0)
        {
            scrolldelay = actualscrolldelay;
            PreviousItem();
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0 && scrolldelay <= 0)
        {
            scrolldelay = actualscrolldelay;
            NextItem();
        }

        // Items can't be used while the game is paused with timeScale 0.
        if (Input.GetMouseButtonDown(1) && Time.timeScale != 0)
        {
            Use();
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            slotselected = 1;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            slotselected = 2;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            slotselected = 3;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            slotselected = 4;

            selection.position = slots[slotselected].position;
            UpdateName();
        }

        if (scrolldelay > 0)
        {
            scrolldelay -= 1 * Time.deltaTime;
        }

        if (rulebreakdelay > 0)
        {
            rulebreakdelay -= 1 * Time.deltaTime;
        }
        else if (rulebreakdelay <= 0 && evil == true)
        {
            rulebreak[0] = false;
            rulebreak[1] = false;
            rulebreak[2] = false;
            rulebreak[5] = false;
            evil = false;
        }

        // The tape runs for the 30 s set when item 5 is used. Only the flag is cleared here.
        if (tapeplaying)
        {
            tapedelay -= 1 * Time.deltaTime;

            if (tapedelay <= 0)
            {
                tapeplaying = false;
            }
        }

        // Second stage of the teleport. Item 9 starts the preparing clip and sets teleporting.
        // Once that clip stops, outside a pause, the player moves to a random spawn and the
        // arrival sound plays.
        if (teleporting == true && teleportsfx.isPlaying == false && Time.timeScale != 0)
        {
            teleporting = false;
            YIPPIE();
            tpparticles.SetActive(true);

            teleportsfx.clip = tpsounds[1];
            teleportsfx.Play();
            gc.sm.Add2DSubtitle("*BONG?!*", tpsounds[1].length, new Color32(180,110,255,255));

            // The controller is disabled around the move because an enabled CharacterController
            // can override a direct position change. Only x and z come from the spawn, so the
            // player keeps its height.
            cc.enabled = false;

            int spawn = Random.Range(0, teleportspawns.Length);

            if (!playerscript.immovable)
            {
                player.position = new Vector3(teleportspawns[spawn].position.x, player.position.y, teleportspawns[spawn].position.z);
            }

            cc.enabled = true;

            // Starts the 4 s countdown that hides the arrival particles and any confetti.
            tpdelay = 4;
        }

        // The cleanup runs once when the countdown passes 0, then parks the timer at -50. Because
        // the field starts at 0, it also runs once on the first frame.
        if (tpdelay > 0)
        {
            tpdelay -= 1 * Time.deltaTime;
        }
        else if (tpdelay <= 0 && tpdelay > -10)
        {
            tpdelay = -50;

            tpparticles.SetActive(false);
            confetti.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the highlight one slot right, wrapping 4 back to 1, and refreshes the shown name.
    /// </summary>
    private void NextItem()
    {
        if (slotselected < 4)
        {
            slotselected += 1;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
        else if (slotselected == 4)
        {
            slotselected = 1;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
    }

    /// <summary>
    /// Mirror of NextItem: one slot left, wrapping 1 to 4.
    /// </summary>
    private void PreviousItem()
    {
        if (slotselected > 1)
        {
            slotselected -= 1;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
        else if (slotselected == 1)
        {
            slotselected = 4;

            selection.position = slots[slotselected].position;
            UpdateName();
        }
    }

    /// <summary>
    /// Puts itemid in the selected slot if that slot is empty, otherwise in the first empty slot
    /// from 1 to 4. With all four full, it overwrites the selected item, which is lost. Example:
    /// slot 3 selected and full, slot 1 full, slot 2 empty, so the item goes to slot 2. Timed mode
    /// adds 5 s for every pickup either way.
    /// </summary>
    public void Collect(int itemid)
    {
        if (item[slotselected] == 0)
        {
            item[slotselected] = itemid;
            items[slotselected].sprite = itemsprites[itemid];

            if (gc.timedmode == true)
            {
                gc.timeleft += 5;
            }
        }
        else
        {
            if (item[1] == 0)
            {
                item[1] = itemid;
                items[1].sprite = itemsprites[itemid];
            }
            else if (item[2] == 0)
            {
                item[2] = itemid;
                items[2].sprite = itemsprites[itemid];
            }
            else if (item[3] == 0)
            {
                item[3] = itemid;
                items[3].sprite = itemsprites[itemid];
            }
            else if (item[4] == 0)
            {
                item[4] = itemid;
                items[4].sprite = itemsprites[itemid];
            }
            else
            {
                item[slotselected] = itemid;
                items[slotselected].sprite = itemsprites[itemid];
            }

            if (gc.timedmode == true)
            {
                gc.timeleft += 5;
            }
        }

        audioplayer.PlayOneShot(collectsfx);
        UpdateName();
    }

    /// <summary>
    /// Dispatches on the selected item id, with one if-block per id. Each block gives 100 points,
    /// counts itemsused and, unless infinite, empties the slot. Since a used slot becomes 0 or
    /// keeps its id, and the ids are distinct, at most one block runs per click. Ids 1, 5 and 6
    /// also need a ray from the screen centre to hit the matching tag or name within 13 units of
    /// the player; otherwise nothing happens and the item stays.
    /// </summary>
    private void Use()
    {
        if (item[slotselected] > 0)
        {
            if (item[slotselected] == 1 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit hitvend) && hitvend.transform.tag == "VendingMachine" && Vector3.Distance(player.position, hitvend.transform.position) < 13f)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                hitvend.collider.gameObject.GetComponent<VendingMachineScript>().LoseStock();
                YIPPIE();
                
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    items[slotselected].sprite = itemsprites[0];
                    item[slotselected] = 0;
                    UpdateName();
                }
            }

            if (item[slotselected] == 2)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*Crunch*", .5f, new Color32(236, 190, 104, 255));
                YIPPIE();
                
                // Stamina is set to 200, or to 100 in hard mode, rather than added.
                playerscript.stamina = 200;

                if (gc.hardmode == true)
                {
                    playerscript.stamina = 100;
                }
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
            if (item[slotselected] == 3)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*SPLASH!*", .5f, new Color32(000, 255, 050, 255));

                YIPPIE();
                // Soda and rocks mark rule 0 as broken for 0.5 s, replacing any longer guilt time
                // still running.
                rulebreakdelay = 0.5f;
                rulebreak[0] = true;
                evil = true;
                
                Instantiate(sodasplash, player.position, playercamera.rotation);
                ac.Achievement(0);
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
            if (item[slotselected] == 4)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                rulebreakdelay = 0.5f;
                rulebreak[0] = true;
                evil = true;

                Instantiate(rockthrow, player.position, playercamera.rotation);

                YIPPIE();
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
            if (item[slotselected] == 5 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit hitcap) && hitcap.transform.name == "TapePlayer" && Vector3.Distance(player.position, hitcap.transform.position) < 13f)
            {
                YIPPIE();
                tapeplayeraudio.clip = itemsfx[item[slotselected]];
                tapeplayeraudio.Play();

                // hai.FallAsleep is called only when hai is active, characters are shown and
                // ultrahard is off. The music, points and ac.Achievement(1) happen either way.
                if (hai.gameObject.activeSelf == true && gc.ultrahard == false && characters.activeSelf)
                {
                    hai.FallAsleep();
                }

                gc.sm.Add3DSubtitle("*Music*", 30, Color.white, tapeplayeraudio.transform);

                // The 30 s tape countdown matches the 30 s subtitle above.
                tapedelay = 30;
                tapeplaying = true;
                tapeplayersprite.sprite = tapeplayerclosed;

                itemsused += 1;
                gc.points += 100;

                ac.Achievement(1);

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
            if (item[slotselected] == 6 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit hitswing) && hitswing.transform.tag == "SwingDoor" && Vector3.Distance(player.position, hitswing.transform.position) < 13f)
            {
                YIPPIE();
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*Strange sound*", .5f, Color.white);
                hitswing.collider.gameObject.GetComponent<SwingingDoorScript>().Lock();
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    items[slotselected].sprite = itemsprites[0];
                    item[slotselected] = 0;
                    UpdateName();
                }
            }
            if (item[slotselected] == 7)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*BLAST!*", .5f, new Color32(000, 255, 255, 255));
                YIPPIE();
                Instantiate(freezeray, player.position, playercamera.rotation);
                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
            if (item[slotselected] == 8)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);

                YIPPIE();

                // Instantiate copies the template's active state, so the copy is activated
                // explicitly.
                Instantiate(myblob, player.position, playercamera.rotation).SetActive(true);

                buddiesspawned += 1;

                itemsused += 1;
                gc.points += 100;

                // ac.Achievement(4) is called only on exactly the fifth spawn of this inventory,
                // not on later ones.
                if (buddiesspawned == 5)
                {
                    ac.Achievement(4);
                }

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 9)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);

                tpparticles.SetActive(false);

                teleportsfx.clip = tpsounds[0];
                teleportsfx.Play();
                gc.sm.Add2DSubtitle("*Preparing to teleport...*", tpsounds[0].length, new Color32(180, 110, 255, 255));
                // Only starts the teleport. The player is moved in Update once tpsounds[0]
                // finishes playing.
                teleporting = true;

                itemsused += 1;

                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 10)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*Crunch*", .5f, new Color32(236, 190, 104, 255));
                // Each use adds 1 to the player's speed multiplier. Unlike most items, this one
                // does not call YIPPIE.
                playerscript.speedmultiplier += 1;
                sec.StartVisualizer(1, false);
                itemsused += 1;
                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 11)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                YIPPIE();

                // The smoke's collider is set to be ignored by the player's controller, so the
                // player is not blocked by the cloud.
                Physics.IgnoreCollision(cc, Instantiate(smoke, player.position, player.rotation));

                itemsused += 1;
                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 14)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                gc.sm.Add2DSubtitle("*BOING!*", .5f, Color.white);
                YIPPIE();
                playerscript.GetFlung();

                itemsused += 1;
                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 15)
            {
                audioplayer.PlayOneShot(itemsfx[item[slotselected]]);
                YIPPIE();
                playerscript.Immovability(30);
                

                itemsused += 1;
                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }

            if (item[slotselected] == 16)
            {
                // The peel is placed at the player's position with the camera's rotation. It plays
                // no sound or subtitle.
                Instantiate(peel, player.position, playercamera.rotation);
                YIPPIE();

                itemsused += 1;
                gc.points += 100;

                if (infinite == false)
                {
                    item[slotselected] = 0;
                    items[slotselected].sprite = itemsprites[0];
                    UpdateName();
                }
            }
        }
    }

    /// <summary>
    /// Party-mode extra for item use and teleport arrival. It plays the popper with a random-colour
    /// subtitle, switches the confetti off and on again, and sets tpdelay to 4 so the teleport
    /// cleanup hides the confetti later.
    /// </summary>
    private void YIPPIE()
    {
        if (party == true)
        {
            audioplayer.PlayOneShot(partypopper);
            gc.sm.Add2DSubtitle("*PARTY HORN*", partypopper.length, new Color32((byte)Random.Range(0, 256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255));
            confetti.SetActive(false);
            confetti.SetActive(true);

            tpdelay = 4;
        }
    }

    /// <summary>
    /// Empties slots 1 to 4 and resets their sprites, then refreshes the name for the now-empty
    /// selected slot.
    /// </summary>
    public void Clear()
    {
        item[1] = 0;
        items[1].sprite = itemsprites[0];
        item[2] = 0;
        items[2].sprite = itemsprites[0];
        item[3] = 0;
        items[3].sprite = itemsprites[0];
        item[4] = 0;
        items[4].sprite = itemsprites[0];
        UpdateName();
    }

    public void UpdateName()
    {
        // The label is indexed by item id, so itemnames[0] is the text shown for an empty slot.
        text.text = itemnames[item[slotselected]];
    }

    /// <summary>
    /// Marks rule index ruletobebroken as broken and restarts the shared guilt countdown at
    /// guilttime, replacing any time left from earlier breaks.
    /// </summary>
    public void BreakRule(float guilttime, int ruletobebroken)
    {
        rulebreakdelay = guilttime;
        rulebreak[ruletobebroken] = true;
        evil = true;
    }
}
