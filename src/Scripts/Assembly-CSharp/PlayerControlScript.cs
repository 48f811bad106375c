/*
 * Drives a first-person player each frame: mouse yaw, keyboard movement with sprint stamina, a
 * fixed height, a toggled flashlight, a hold-to-look-back animation, and timed status effects.
 * Update runs every system in turn. Other objects start effects through the public methods and
 * trigger contacts. Those only set flags, timers and a fling velocity, which Update then counts
 * down and applies. While a fling is active, input movement is ignored and the stored velocity
 * moves the player instead. Sprinting and standing inside FacultyZone are reported by setting
 * entries of inv.rulebreak.
 */
using UnityEngine;

public class PlayerControlScript : MonoBehaviour
{
    private CharacterController controller;
    public float speed = 12f;
    public float sprintSpeed = 24f;
    public float slowSpeed = 8f;
    /// <summary>
    /// Drained while sprinting and refilled otherwise, both at staminarate per second, so at the
    /// default 10 a full bar lasts ten seconds of sprinting.
    /// </summary>
    public float stamina = 100f;
    public UnityEngine.UI.Slider staminabar;
    public float maxstamina = 100f;
    public float staminarate = 10f; // cnsumption rate of running
    public bool syncrenderdistancewithsettings = true;
    public bool hasflashlight;
    public Light flashlight;
    public bool gameover;
    /// <summary>
    /// Ambient level used only in purgatory mode, kept between 0.01 and 7.
    /// </summary>
    private float lightlevel = 7f;
    /// <summary>
    /// Extra factor on normal movement only. Update pulls it back toward 1 at 0.1 per second and
    /// caps it at 10, so a boost to 3 wears off over 20 seconds.
    /// </summary>
    public float speedmultiplier = 1f;
    public float mouseSensitivity = 300f;
    public bool invincible;
    public bool invisible;
    /// <summary>
    /// Seconds of invisibility left. Update restores visibility only once this lies between -5 and
    /// 0.
    /// </summary>
    public float invisdelay;
    public bool dizzy;
    public float dizzydelay;
    /// <summary>
    /// Turn-rate factor for dizziness: the player yaws 180 times this many degrees per second.
    /// </summary>
    private float dizzyintensity;
    public bool immovable;
    public float immovabledelay;
    public bool blind;
    public float blinddelay;
    public GameObject blindnessparticles;
    public Animator vignette;
    public GameObject sparkles;
    /// <summary>
    /// gettingflung, flingdelay and sabrivelocity describe one fling. While the flag is set, Update
    /// moves the player by sabrivelocity, in units per second, until flingdelay runs out.
    /// </summary>
    private bool gettingflung;
    private float flingdelay;
    private Vector3 sabrivelocity;
    private float currentSpeed;
    /// <summary>
    /// Height captured in Start. Update snaps the player back to it every frame, so moves and
    /// flings never change the player's height.
    /// </summary>
    private float ypos;
    public InventoryScript inv;
    public Rigidbody r;
    public Camera mainCameraCamera;
    public Camera backfacingcam;
    private Transform mainCamera;
    private Transform playerTransform;
    /// <summary>
    /// Set while sliding on a banana peel. banana keeps that peel so it can be dragged along and
    /// told to stop.
    /// </summary>
    private bool slipping;
    private BananaPeel banana;
    /// <summary>
    /// Tracks which look animation is showing, so the lookback and lookforward triggers alternate.
    /// </summary>
    private bool lookback;
    public Animator lookbackanim;

    private void Start()
    {
        CheckRenderDistance();
        // Needs a child named exactly Main Camera, otherwise Find returns null and this line
        // throws.
        mainCamera = transform.Find("Main Camera").gameObject.transform;
        playerTransform = gameObject.transform;
        controller = GetComponent<CharacterController>();
        Cursor.lockState = CursorLockMode.Locked;
        ypos = transform.position.y;
        if (PlayerPrefs.HasKey("mousesensitivity"))
        {
            // The saved preference is scaled by 10, so a stored 30 gives the default 300.
            mouseSensitivity = PlayerPrefs.GetFloat("mousesensitivity") * 10;
        }
    }

    private void Update()
    {
        // Skipped while paused. Unscaled time keeps the turning speed independent of slowed time.
        if (Time.timeScale != 0)
        {
            float mousex = Input.GetAxisRaw("Mouse X") * this.mouseSensitivity;
            transform.Rotate(Vector3.up * mousex * Time.unscaledDeltaTime);
        }

        float x = Input.GetAxisRaw("Horizontal");
        float z = Input.GetAxisRaw("Forward");
        // Raw key axes are -1, 0 or 1, so diagonal input has a length of about 1.41 until it is
        // normalized below.
        Vector3 move = (transform.right * x) + (transform.forward * z);
        if (Input.GetKey(KeyCode.LeftShift)) //Stamina Drain
        {
            // Sprinting works only while stamina remains. Once it is empty, holding Shift drops
            // the player to slowSpeed, below normal speed.
            if (stamina > 0)
            {
                inv.rulebreak[3] = true;
                currentSpeed = sprintSpeed;
                stamina -= 1 * staminarate * Time.deltaTime;
            }
            else if (stamina < 0.001f)
            {
                inv.rulebreak[3] = false;
                currentSpeed = slowSpeed;
                stamina = 0;
            }
        }
        else
        {
            inv.rulebreak[3] = false;
            currentSpeed = speed;
            if (stamina < maxstamina)
            {
                stamina += 1 * staminarate * Time.deltaTime;
            }
        }
        if (staminabar.value != stamina)
        {
            staminabar.value = stamina;
        }
        // Normalizing makes diagonal movement as fast as straight movement.
        if (move.magnitude > 0f)
        {
            move.Normalize();
        }
        // With the non-short-circuit & and a pause during a fling, neither branch runs and the
        // player stands still.
        if (gettingflung & Time.timeScale != 0)
        {
            // A fling replaces input movement and ignores currentSpeed and speedmultiplier.
            move = sabrivelocity;
            if (flingdelay > 0)
            {
                flingdelay -= 1 * Time.deltaTime;
            }
            else if (flingdelay <= 0)
            {
                gettingflung = false;
                if (slipping)
                {
                    slipping = false;
                    banana.StopSlipping();
                }
            }
            controller.Move(move * Time.deltaTime);
            // A banana slide ends early once the actual speed falls to 14 or below, for example
            // against a wall. Starting from a walk at 12 gives a slide at 30, which continues.
            // Starting from standing gives 0, which stops at once.
            if (slipping)
            {
                if (banana != null)
                {
                    // Keeps the peel under the player, changing only its horizontal position.
                    banana.transform.position = new Vector3(transform.position.x, banana.transform.position.y, transform.position.z);
                }
                if (controller.velocity.magnitude <= 14)
                {
                    gettingflung = false;
                    slipping = false;
                    banana.StopSlipping();
                }
            }
        }
        else if (!gettingflung)
        {
            controller.Move(move * currentSpeed * speedmultiplier * Time.deltaTime);
        }
        if (transform.position.y != ypos)
        {
            transform.position = new Vector3(transform.position.x, ypos, transform.position.z);
        }
        //Flashlight
        if (Input.GetKeyDown(KeyCode.F) && Time.timeScale != 0 && this.hasflashlight)
        {
            if (flashlight.enabled == false)
            {
                flashlight.enabled = true;
            }
            else if (flashlight.enabled == true)
            {
                flashlight.enabled = false;
            }
        }
        // In purgatory mode the ambient level falls by 0.05 per second with the flashlight off and
        // rises by 0.07 per second with it on. Dropping from 7 to 6 takes 20 seconds.
        if (this.hasflashlight && inv.gc.purgatorymode)
        {
            if (flashlight.enabled == false)
            {
                lightlevel -= 0.05f * Time.deltaTime;
            }
            else if (flashlight.enabled == true)
            {
                lightlevel += 0.07f * Time.deltaTime;
            }
            if (lightlevel > 7f)
                lightlevel = 7f;
            if (lightlevel < 0.01f)
                lightlevel = 0.01f;

            // The byte cast truncates, so each channel is 0 to 7 out of 255, and a level of 6.99
            // shows as 6.
            RenderSettings.ambientLight = new Color32((byte)lightlevel, (byte)lightlevel, (byte)lightlevel, 255);
        }
        //Look back!
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeScale != 0 && !lookback && !gameover)
        {
            lookback = true;
            lookbackanim.SetTrigger("lookback");
        }
        else if (Input.GetKeyUp(KeyCode.Space) && Time.timeScale != 0 && lookback && !gameover)
        {
            lookback = false;
            lookbackanim.SetTrigger("lookforward");
        }
        else if (Time.timeScale == 0 && lookback == true)
        {
            lookback = false;
            lookbackanim.SetTrigger("lookforward");
        }
        //fix speedmultiplier
        if (speedmultiplier > 1)
        {
            speedmultiplier -= 0.1f * Time.deltaTime;
        }
        else if (speedmultiplier < 1)
        {
            speedmultiplier = 1;
        }
        if (speedmultiplier > 10)
        {
            speedmultiplier = 10;
        }
        //Invisibility
        if (invisible)
        {
            // TurnVisible clears invisible, so expiry triggers it only once.
            if (invisdelay > 0)
            {
                invisdelay -= 1 * Time.deltaTime;
            }
            else if (invisdelay <= 0 && invisdelay > -5)
            {
                TurnVisible();
            }
        }
        //Dizzy
        if (dizzy)
        {
            // Dizziness turns the player on top of mouse input. For example, intensity 0.5 for 4
            // seconds turns 360 degrees in all.
            dizzydelay -= 1 * Time.deltaTime;
            transform.Rotate(new Vector3(0, 180 * dizzyintensity * Time.deltaTime, 0));
            if (dizzydelay <= 0)
            {
                dizzy = false;
            }
        }
        //Immovxability
        if (immovable)
        {
            immovabledelay -= 1 * Time.deltaTime;
            if (immovabledelay <= 0)
            {
                immovable = false;
            }
        }
        //blindness
        if (blind)
        {
            blinddelay -= 1 * Time.deltaTime;
            if (blinddelay <= 0)
            {
                blind = false;
                blindnessparticles.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Starts invisibility for howlong seconds. A repeat call resets the timer instead of adding to
    /// it and replays the fade-in.
    /// </summary>
    public void TurnInvisible(float howlong)
    {
        invisdelay = howlong;
        invisible = true;
        vignette.SetTrigger("fadein");
        sparkles.SetActive(true);
    }
    public void TurnVisible()
    {
        invisible = false;
        vignette.SetTrigger("fadeout");
        sparkles.SetActive(false);
    }
    /// <summary>
    /// Replaces any running dizziness with the new duration and intensity.
    /// </summary>
    public void GetDizzy(float ammount, float intensity)
    {
        dizzyintensity = intensity;
        dizzydelay = ammount;
        dizzy = true;
    }
    /// <summary>
    /// Launches the player forward at 120 units per second for one second, about 120 units, unless
    /// the controller is blocked.
    /// </summary>
    public void GetFlung()
    {
        flingdelay = 1f;
        sabrivelocity = transform.forward * 120;
        gettingflung = true;
    }
    /// <summary>
    /// The first call starts the effect and the visualizer. Calls while already immovable add to
    /// the remaining time, so 2 seconds left plus 3 gives 5.
    /// </summary>
    public void Immovability(float ammount)
    {
        if (!immovable)
        {
            immovabledelay = ammount;
            immovable = true;
            inv.sec.StartVisualizer(5, false);
        }
        else if (immovable)
            immovabledelay = immovabledelay + ammount;
    }
    /// <summary>
    /// Shows the particles and restarts the timer, replacing any earlier duration.
    /// </summary>
    public void Blind(float amount)
    {
        blindnessparticles.SetActive(true);
        blinddelay = amount;
        blind = true;
    }
    /// <summary>
    /// Maps saved settings 1 to 4 to a far clip of 70, 150, 200 or 400, with fog from 20 units
    /// closer out to that distance. Setting 5 turns fog off with a 2500 far plane. Other values, a
    /// missing key or a cleared sync flag leave the camera unchanged.
    /// </summary>
    public void CheckRenderDistance()
    {
        if (PlayerPrefs.HasKey("renderdistance") && syncrenderdistancewithsettings)
        {
            float renderdistance = PlayerPrefs.GetFloat("renderdistance");
            if (renderdistance == 1f)
            {
                this.mainCameraCamera.farClipPlane = 70f;
                RenderSettings.fog = true;
                RenderSettings.fogEndDistance = 70f;
                RenderSettings.fogStartDistance = 50f;
                return;
            }
            if (renderdistance == 2f)
            {
                this.mainCameraCamera.farClipPlane = 150f;
                RenderSettings.fog = true;
                RenderSettings.fogEndDistance = 150f;
                RenderSettings.fogStartDistance = 130f;
                return;
            }
            if (renderdistance == 3f)
            {
                this.mainCameraCamera.farClipPlane = 200f;
                RenderSettings.fog = true;
                RenderSettings.fogEndDistance = 200f;
                RenderSettings.fogStartDistance = 180f;
                return;
            }
            if (renderdistance == 4f)
            {
                this.mainCameraCamera.farClipPlane = 400f;
                RenderSettings.fog = true;
                RenderSettings.fogEndDistance = 400f;
                RenderSettings.fogStartDistance = 380f;
                return;
            }
            if (renderdistance == 5f)
            {
                RenderSettings.fog = false;
                this.mainCameraCamera.farClipPlane = 2500f;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "FacultyZone")
        {
            inv.rulebreak[2] = true;
        }
        else if (other.tag == "Sabri" && !immovable)
        {
            // A Sabri contact flings the player along its agent velocity times 1.5 for 1.5
            // seconds, only if the agent is unfrozen and moving. An agent at 10 gives a fling at
            // 15.
            if (other.GetComponent<SabriAi>().frozen == false && other.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.magnitude > 0)
            {
                flingdelay = 1.5f;
                sabrivelocity = other.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity * 1.5f;
                gettingflung = true;
            }
        }
        // This is a separate if, so peels are checked whatever happened above. It is skipped while
        // already slipping, so only one slide runs at a time.
        if (other.tag == "BananaPeel" && !immovable && !slipping)
        {
            banana = other.GetComponent<BananaPeel>();
            banana.StartSlipping();
            banana.transform.position = new Vector3(transform.position.x, banana.transform.position.y, transform.position.z);
            // The slide velocity is 2.5 times the current speed. The 25 seconds is only an upper
            // limit, since the speed check in Update can end the slide sooner.
            sabrivelocity = controller.velocity * 2.5f;
            flingdelay = 25f;
            gettingflung = true;
            slipping = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "FacultyZone")
        {
            inv.rulebreak[2] = false;
        }
    }
}
