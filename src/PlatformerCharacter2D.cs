/*
 * Runs a player that moves around a water line at y = 0. Move turns taps into state changes, and
 * FixedUpdate applies physics for the current state, which it picks from the height of the
 * GravityCheck child: surface (position 0), air (1) or underwater (2). Awake sets the character's
 * look from the saved "Character" preference and stores the camera and shadow baselines that the
 * air state later scales. The TapJump and TapSlam bools on three child animators carry the tap
 * state, and FixedUpdate starts its slam branch when Move has set TapSlam. Static fields share the
 * speed boost, the slam state, the player's height and a one-shot camera-shake flag across all
 * instances.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
namespace UnitySampleAssets._2D{
public class PlatformerCharacter2D : MonoBehaviour {
    [SerializeField] float jumpForce = 400f;   
    /// <summary>
    /// Downward velocity applied to the rigidbody while a slam descends.
    /// </summary>
    public int slamSpeed = -12;
    public Camera mainCamera;
    public GameObject splash;


    public GameObject shadow;
    public GameObject Blowhole;
    public GameObject laser;
    /// <summary>
    /// Static, so one value is shared by all instances. It is updated on each slam step with the
    /// rigidbody's y.
    /// </summary>
    public static float PlayerPosition = 0f;
    Vector3 splashPosition = new Vector3(-8f, 0f, -3.5f);
    /// <summary>
    /// Starts at 2 and grows by one on each slam step. The underwater branch puts it back to 2.
    /// </summary>
    int slamCounter = 2;
    [SerializeField] LayerMask whatIsGround;

    Transform gravityCheck;
    Animator anim;
    Animator SharkAnim;
    Animator SquidAnim;
    /// <summary>
    /// 0 = at the surface, 1 = in the air, 2 = underwater. Move reads it to decide what a tap does.
    /// </summary>
    int position = 0;
    Vector3 laserPosition; 
    bool splashMade = false;
    float startscale;
    ///Sprite
    public Sprite seagull;
    public Sprite whale;
    public Sprite laserShark;
    public Sprite squid;
    public GameObject RocketPack;

    /// <summary>
    /// Set by an underwater tap. FixedUpdate then waits one physics step before it applies the jump
    /// force.
    /// </summary>
    bool jumped = false;
    int jumpedcounter = 0;
    public int waterInt = 1200;
    float initialHeight;
    public float gravity_scale = 6f;

    /// <summary>
    /// Set by StartBroatCollision. cameraShake clears it, so each request gives one shake at the
    /// next splash.
    /// </summary>
    public static bool shakeCamera = false;
    Vector3 cameraStart;
    float cameraSize;
    public static float speedBoost = 0f;
    public static bool slamming = false;
    void Awake()
    {
        // Setting up references.
        gravityCheck = transform.Find("GravityCheck");
        // Indices 0, 1 and 2 follow the order GetComponentsInChildren returns, so the child
        // hierarchy must keep at least three Animators in that order.
        anim = GetComponentsInChildren<Animator> () [0];
        SharkAnim = GetComponentsInChildren<Animator>()[1];
        SquidAnim = GetComponentsInChildren<Animator>()[2];

        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore",0);
        }
        startscale = shadow.transform.localScale.x; 
        cameraStart = mainCamera.transform.position;
        cameraSize = mainCamera.orthographicSize;
        // If the stored string matches none of the four names, the default sprite and animator
        // settings stay as they are.
        if (PlayerPrefs.GetString("Character") == "Seagull")
        {
            GetComponentInChildren<SpriteRenderer>().sprite = seagull;
            GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(-3f,3f,1f);
            RocketPack.GetComponent<SpriteRenderer>().enabled = false;
            anim.enabled = false;
            SharkAnim.enabled = false;
            SquidAnim.enabled = false; 
        }
        else if (PlayerPrefs.GetString("Character") == "Whale")
        {
            GetComponentInChildren<SpriteRenderer>().sprite = whale;
            GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(1f, 1f, 1f);
            RocketPack.GetComponent<SpriteRenderer>().enabled = false;
            anim.enabled = true;
            SharkAnim.enabled = false;
            SquidAnim.enabled = false; 
        }
        else if (PlayerPrefs.GetString("Character") == "LaserShark")
        {
            GetComponentInChildren<SpriteRenderer>().enabled = false; 
            GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(1f, 1f, 1f);
            // The sprite is hidden but still raised 0.65 units, which moves any children that
            // follow its transform.
            GetComponentInChildren<SpriteRenderer>().transform.position = new Vector3(GetComponentInChildren<SpriteRenderer>().transform.position.x, GetComponentInChildren<SpriteRenderer>().transform.position.y + 0.65f, GetComponentInChildren<SpriteRenderer>().transform.position.z);
            anim.enabled = false;
            SquidAnim.enabled = false; 
            SharkAnim.enabled = true;
        }
        else if (PlayerPrefs.GetString("Character") == "Squid")
        {
            GetComponentInChildren<SpriteRenderer>().enabled = false;
            GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(1f, 1f, 1f);
            GetComponentInChildren<SpriteRenderer>().transform.position = new Vector3(GetComponentInChildren<SpriteRenderer>().transform.position.x, GetComponentInChildren<SpriteRenderer>().transform.position.y + 0.65f, GetComponentInChildren<SpriteRenderer>().transform.position.z);
            RocketPack.GetComponent<SpriteRenderer>().enabled = false;
            anim.enabled = false;
            SharkAnim.enabled = false;
            SquidAnim.enabled = true; 
        }
    }
    void FixedUpdate()        {     
        // Until the game starts, gravity stays off so the player holds still.
        if (StartScript.start)
        {
            
            // Exact equality, so this branch runs only when a snap has set y to exactly 0 (Move,
            // or the resurfacing code below).
            if (gravityCheck.position.y == 0f)
            {// the position when POSITION IN WATER
                position = 0;
                rigidbody2D.gravityScale = 0f;
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
                rigidbody2D.drag = 0f;
                speedBoost = 0f;
                shadow.transform.localScale = new Vector3(startscale, shadow.transform.localScale.y, shadow.transform.localScale.z);
                slamming = false;

            }
            if (jumped)
            {
                // The first pass only raises the counter to 1. The force and gravity_scale are
                // applied on the next pass, then both flags reset.
                if (jumpedcounter == 1)
                {
                    GetComponent<AudioSource>().Play();
                    anim.SetBool("TapJump", true);
                    SharkAnim.SetBool("TapJump", true);
                    SquidAnim.SetBool("TapJump", true);

                    rigidbody2D.AddForce(new Vector2(0f, jumpForce));
                    rigidbody2D.gravityScale =gravity_scale;
                    jumpedcounter = 0;
                    jumped = false;
                }
                else
                { 
                    jumpedcounter++;}
            }

            if (gravityCheck.position.y > 0f)
            { 
                // Only the first and second animators are checked, so a TapSlam set on SquidAnim
                // alone does not start a slam.
                if (anim.GetBool("TapSlam") || SharkAnim.GetBool("TapSlam"))
                {
                    if (slamCounter == 2)
                    {
                        // First slam step, e.g. y = 6: 6 × 4/6 = 4. The counter becomes 3, so the
                        // block below runs in the same step: 4 × 3/6 = 2, with slamSpeed set as
                        // the velocity.
                        rigidbody2D.position = new Vector2(rigidbody2D.position.x, (6-slamCounter) * rigidbody2D.position.y /6);
                        PlayerPosition = rigidbody2D.position.y;
                        slamCounter++;
                    }
                    Vector2 slamSpeedVector = new Vector2 (0f, slamSpeed);
                    // Each later step multiplies y by (6 − counter)/6, which is 2/6, then 1/6,
                    // then 0, until the player drops below the surface and the counter is reset.
                    if (slamCounter >= 3)
                    {
                        rigidbody2D.position = new Vector2(rigidbody2D.position.x, (6 - slamCounter) * rigidbody2D.position.y / 6);
                        PlayerPosition = rigidbody2D.position.y;
                        rigidbody2D.velocity = slamSpeedVector;
                        slamCounter++;}
                    anim.SetBool("TapJump", false);
                    anim.SetBool("TapSlam", true);
                    SharkAnim.SetBool("TapJump", false);
                    SharkAnim.SetBool("TapSlam", true);
                    SquidAnim.SetBool("TapJump", false);
                    SquidAnim.SetBool("TapSlam", true);
                    RocketPack.transform.localRotation = Quaternion.Euler(0f, 90f - this.transform.position.y, 0f);
                    slamming = true;
                }
                else
                {
                    position = 1;
                    splashMade = false;
                    rigidbody2D.gravityScale = gravity_scale;
                    rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
                    rigidbody2D.drag = 0f;
                    // The boost grows with time since the level loaded, e.g. after 100 s it is
                    // 0.15 + 0.01 = 0.16.
                    speedBoost = 0.15f + Time.timeSinceLevelLoad/10000;
                    // The shadow narrows by a quarter of the height, e.g. at y = 2 it is
                    // startscale − 0.5.
                    shadow.transform.localScale = new Vector3(startscale - rigidbody2D.position.y/4f, shadow.transform.localScale.y, shadow.transform.localScale.z);
                }
                // Zoom and camera height both follow the player, at 1/60 of the height above the
                // saved baselines.
                mainCamera.orthographicSize = cameraSize + rigidbody2D.position.y / 60f;
                mainCamera.transform.position = new Vector3(cameraStart.x, cameraStart.y + rigidbody2D.position.y / 60f, cameraStart.z);
            }
            if (gravityCheck.position.y < 0f)
            { //inside water at a certain depth, after breaching surface ionly, 
                position = 2;
                // splashMade is cleared only in the non-slam air branch, so each dive makes one
                // splash.
                if (!splashMade)
                {
                    splashMade = true;
                    makeSplash();
                    if (shakeCamera)
                    {
                        StartCoroutine(cameraShake());
                    }
                }
                // Negative gravity pushes the player up and the heavy drag slows the rise, so the
                // player floats back toward the surface.
                rigidbody2D.gravityScale = -30f;
                rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
                rigidbody2D.drag = 30f;
                speedBoost = 0f;
                slamming = false;
                slamCounter = 2; 
            }
            if (position == 2)
            {//travellng under water, afterbreaching surface
                // Close to the surface and no longer sinking: snap to (−8, 0), stop, and clear
                // every animator flag.
                if (rigidbody2D.position.y >= -0.7){ // lifting out the water section
                    if (rigidbody2D.velocity.y >= 0f){
                        rigidbody2D.position = new Vector2(-8f, 0f);
                        rigidbody2D.velocity = new Vector2(0f, 0f);
                        rigidbody2D.gravityScale = 0f; 
                        anim.SetBool("TapJump", false);
                        anim.SetBool("TapSlam", false);
                        SharkAnim.SetBool("TapJump", false);
                        SharkAnim.SetBool("TapSlam", false);
                        SquidAnim.SetBool("TapJump", false);
                        SquidAnim.SetBool("TapSlam", false);
                        slamming = false; 
                    }
                }
            }
            
        }
        else
        {
            rigidbody2D.gravityScale = 0f;
        }
	}

    /// <summary>
    /// Called with input each frame. Before the game starts it only starts the game or sets the
    /// menu-select flag.
    /// </summary>
    public void Move(float move, bool menuSelect, bool jump)
    {
  	if (StartScript.start)
    {
        rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);

        // !jumped keeps this from firing while an underwater jump is still waiting in FixedUpdate.
        if(position == 0 && jump && !jumped)// player in water
        {//TRUE AT THE START OF EVERY JUMP;
            rigidbody2D.position = new Vector2(rigidbody2D.position.x, 0f);
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
            rigidbody2D.AddForce(new Vector2(0f, jumpForce));
            // Gravity scale 1 here, while the delayed jump in FixedUpdate uses gravity_scale.
            rigidbody2D.gravityScale = 1f;
            
            GetComponent<AudioSource>().Play();

            anim.SetBool("TapJump", true);
            SharkAnim.SetBool("TapJump", true);
            SquidAnim.SetBool("TapJump", true);
            slamming = false;
        }

        // A tap in the air starts a slam. It fires a character attack, cuts y to 5/6, and sets
        // TapSlam, which FixedUpdate's slam branch then acts on.
        if (position == 1 && jump)
        {
            initialHeight = rigidbody2D.position.y;
            if (PlayerPrefs.GetString("Character") == "Whale")
            {
                Instantiate(Blowhole, transform.position, transform.localRotation);
            }
            else if (PlayerPrefs.GetString("Character") == "LaserShark")
            {
                // The laser spawns 10 units above the player.
                laserPosition = new Vector3(transform.position.x, transform.position.y +10f, transform.position.z);
                Instantiate(laser, laserPosition, transform.localRotation);
            }
            rigidbody2D.position = new Vector2(rigidbody2D.position.x, 5f * rigidbody2D.position.y /6);

            anim.SetBool("TapJump", false);
            anim.SetBool("TapSlam", true);
            SharkAnim.SetBool("TapJump", false);
            SharkAnim.SetBool("TapSlam", true);
            SquidAnim.SetBool("TapJump", false);
            SquidAnim.SetBool("TapSlam", true);
            slamming = true;
            }

        // An underwater tap jumps the player to the surface and sets jumped. The jump force comes
        // from FixedUpdate, not from here.
        if (position ==2 && jump)
        {
            rigidbody2D.position = new Vector2(rigidbody2D.position.x, 0f);
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
            rigidbody2D.gravityScale = 0f;
            rigidbody2D.drag = 0f;
            position = 0;
            slamming = false; 
            jumped = true;
        }
        }
        else if (jump && !menuSelect && !StartScript.menuSelect)// menu select is a bool to check if select button was last pressed to switch between phone and numpad control and is only true if using the menus
    {
        StartScript.start = true;}
    else if (menuSelect)  {
        StartScript.menuSelect = true;
    }
    }

    void makeSplash()
    {
        // The splash is placed 1.75 units ahead of the player on the water line.
        splashPosition = new Vector3(transform.position.x + 1.75f, 0f, -3.5f);
        Instantiate(splash, splashPosition, Quaternion.identity);
        
    }

    /// <summary>
    /// Each physics step moves the camera by i, with i going up from −0.2 in steps of 0.1, so the
    /// offsets add up. Afterwards the camera goes back to cameraStart and the shake flag is
    /// cleared.
    /// </summary>
    IEnumerator cameraShake() { 
        float i = -0.2f;
        while (i < 0.2) { 
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + i, mainCamera.transform.position.z);
            yield return new WaitForFixedUpdate();
            i += 0.1f;
        }
        mainCamera.transform.position = cameraStart;
        shakeCamera = false; 
    }

    /// <summary>
    /// Waits two end-of-frame yields and does nothing else.
    /// </summary>
    IEnumerator jumpRoutine()
    {
        int i =0;
        while (i <2)
        {
            yield return new WaitForEndOfFrame();
            i++;
        }
    }
}
}
