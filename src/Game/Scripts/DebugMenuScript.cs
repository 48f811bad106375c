/*
 * Debug menu handlers that UI controls call to change game state while playing. They adjust
 * counters and flags on the gc, inv and ps references, and change player speed and stamina. They
 * also spawn, clone and delete NPCs, and raise the boss's health. Most handlers take an int index
 * or code from the caller, and an out-of-range index throws rather than being ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class DebugMenuScript : MonoBehaviour
{
    /// <summary>
    /// Unity names an instantiated copy after its source with "(Clone)" appended. The order here
    /// must match characterobjs, because DeleteClones uses the same index into both arrays.
    /// </summary>
    private string[] charclonenames = { "Hai(Clone)", "Kon(Clone)", "Ben(Clone)", "Sabri(Clone)", "Hansy(Clone)", "Bombler(Clone)", "Buddy(Clone)" };
    public NavMeshAgent[] characteragents;

    public GameController gc;
    public InventoryScript inv;
    public PlayerControlScript ps;

    public Camera playercamera;

    public Image bg;

    public Material[] skyboxes;

    public GameObject[] characterobjs;
    public GameObject[] extracharacters;

    #region Item Tools
    public TMPro.TMP_InputField item;
    public Toggle infitemstoggle;
    #endregion

    #region Konmari Tools
    public Toggle konangry;
    #endregion

    #region Player Tools
    public Toggle invincible;
    #endregion

    #region Level Tools
    public Toggle noclip;
    #endregion

    #region Haio Tools
    public HioBossAi hio;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RemoveMeme()
    {
        gc.memes -= 1;
        // In normal mode the counter shows "memes/maxmemes". Once the count no longer equals the
        // maximum, finale is cleared. In endless mode only the count is shown.
        if (gc.endless == false)
        {
            gc.memetext.text = gc.memes.ToString() + "/" + gc.maxmemes.ToString() + " Memes";

            if (gc.memes != gc.maxmemes)
            {
                gc.finale = false;
            }
        }
        else if (gc.endless == true)
        {
            gc.memetext.text = gc.memes.ToString() + " Memes";
        }
    }

    #region ItemTools
    public void GiveItem()
    {
        // int.Parse throws on empty or non-numeric text. Only ids 1 to 16 reach inv.Collect, so 0
        // or 17 is silently ignored.
        if (int.Parse(item.text) > 0 & int.Parse(item.text) < 17)
        {
            inv.Collect(int.Parse(item.text));
        }

    }
    public void InfItem()
    {
        if (infitemstoggle.isOn)
        {
            inv.infinite = true;
        }
        else if (!infitemstoggle.isOn)
        {
            inv.infinite = false;
        }
    }

    #endregion

    #region KonmariTools
    public void KonAngry()
    {
        if (konangry.isOn)
        {
            gc.kon.angry = true;
        }
        else if (!konangry.isOn)
        {
            gc.kon.angry = false;
        }
    }
    #endregion

    #region Player
    public void Invincibility()
    {
        if (invincible.isOn)
        {
            ps.invincible = true;
        }
        else if (!invincible.isOn)
        {
            ps.invincible = false;
        }
    }
    #endregion

    #region Level
    public void Noclip()
    {
        if (noclip.isOn)
        {
            // Shifts the center of gc.cc 15 units down on Y while the toggle is on. Turning it off
            // puts the center back at the origin.
            gc.cc.center = new Vector3(0, -15, 0);
        }
        else if (!noclip.isOn)
        {
            gc.cc.center = new Vector3(0, 0, 0);
        }
    }
    #endregion

    #region Player
    /// <summary>
    /// The same amount goes to all three speed fields, and a negative amount slows them. No lower
    /// bound is applied.
    /// </summary>
    public void ChangePlayerSpeed(float ammount)
    {
        ps.speed += ammount;
        ps.sprintSpeed += ammount;
        ps.slowSpeed += ammount;
    }

    /// <summary>
    /// Codes 1 to 4 change stamina by +5, -5, +25 or -25. Codes 5 and 6 change maxstamina by ±25,
    /// and codes 7 and 8 change staminarate by ±5. Any other code does nothing.
    /// </summary>
    public void ChangePlayerStamina(int staminathing)
    {
        if (staminathing == 1)
        {
            ps.stamina += 5f;
        }
        else if (staminathing == 2)
        {
            ps.stamina -= 5f;
        }
        else if (staminathing == 3)
        {
            ps.stamina += 25f;
        }
        else if (staminathing == 4)
        {
            ps.stamina -= 25f;
        }
        else if (staminathing == 5)
        {
            ps.maxstamina += 25f;
        }
        else if (staminathing == 6)
        {
            ps.maxstamina -= 25f;
        }
        else if (staminathing == 7)
        {
            ps.staminarate += 5f;
        }
        else if (staminathing == 8)
        {
            ps.staminarate -= 5f;
        }
    }
    #endregion

    public void ChangeBGColor(int coloro)
    {
        if (coloro == 0)
        {
            // All three presets keep alpha at 114, so the panel stays partly see-through.
            bg.color = new Color32(204, 204, 204, 114);
        }
        else if (coloro == 1)
        {
            bg.color = new Color32(204, 238, 85, 114);
        }
        else if (coloro == 2)
        {
            bg.color = new Color32(0, 156, 255, 114);
        }
    }

    public void AddCharacterSpeed(int character)
    {
        characteragents[character].speed += 5f;
    }

    public void RemoveCharacterSpeed(int character)
    {
        characteragents[character].speed -= 5f;
    }

    public void CloneCharacter(int character)
    {
        GameObject characterclone;
        // Instantiate without a position copies the source's own transform, so the clone appears
        // on top of it. The NpcClone tag is what lets DeleteClones remove it later.
        characterclone = Instantiate(characterobjs[character]);
        characterclone.tag = "NpcClone";
    }

    public void DeleteClones(int character)
    {
        // Scans every GameObject in the scene. Only objects that match both the clone name and the
        // NpcClone tag are destroyed, so an untagged object with the same name survives.
        foreach (GameObject finder in FindObjectsOfType<GameObject>())
        {
            if (finder.name == charclonenames[character] & finder.tag == "NpcClone")
            {
                Destroy(finder);
            }
        }
    }

    public void SpawnCharacter(int character)
    {
        GameObject characterclone;
        // Always spawns at (5, 3, 5) with no rotation. It sets no NpcClone tag, so DeleteClones
        // will not remove these.
        characterclone = Instantiate(extracharacters[character], new Vector3(5.0f, 3.0f, 5.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
    }

    public void AddHioHealth(int ammount)
    {
        // The change applies only if the new health stays below 32. With health 30, adding 1 gives
        // 31, but adding 2 would reach 32 and nothing changes. Health, maxhealth and both slider
        // bounds all move by the same amount, so the bar stays proportionally full.
        if (hio.health + ammount < 32)
        {
            hio.health += ammount;
            hio.maxhealth += ammount;
            hio.hpbar.maxValue += ammount;
            hio.hpbar.value += ammount;
        }
    }
}
