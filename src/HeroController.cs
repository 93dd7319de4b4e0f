/*
 * Moves the player between a left and a right platform column. Update turns touches in the lower
 * screen into lastTap, and FixedUpdate turns a pending tap into a jump velocity while grounded.
 * Collision callbacks land the hero, score new heights and start the platform's timer. A steep
 * fall or ExplodeHero ends the run through GameController.Die. ActivateRB, ActivateRBAfterAd and
 * TapToContinue reset or resume the hero for GameController's restart and revive paths.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(Rigidbody2D))]
public class HeroController : MonoBehaviour {

    public static HeroController instance;

    public bool isPersistant = true;


    public float isGroundedRayLength = 0.1f;

    public float speed = 5;
    public float jumpSpeed = 2;

    /// <summary>
    /// Seconds handed to each platform's StartTimer on landing; IncDificulty shrinks it, and
    /// ActivateRB and ActivateRBAfterAd restore iniPlataformDuration.
    /// </summary>
    public float plataformDuration = 2;
    public float iniPlataformDuration = 2;

    public bool isGrounded = true;

    public ParticleSystem landingParticles;
    public ParticleSystem bloodParticles;

    /// <summary>
    /// TapToContinue uses this mask when it looks for a platform under the revived hero.
    /// </summary>
    public LayerMask layerMaskForGrounded;
    public Plataforma currentPlataforma;

    /// <summary>
    /// Position of the last landing that beat the height bar; revives and the explosion effect use
    /// it.
    /// </summary>
    public Vector3 lastPlat;

    public Animator heroAc;
    public Animator scoreLabelAC;
    public float score;
    /// <summary>
    /// Height bar a landing must pass to score, set 0.7 above each scoring landing; ActivateRB
    /// lowers it to -1.
    /// </summary>
    public float plataformaMaisAlta;
    public int scoreMultiplier = 1;
    public int cenouras;

    public GameObject tapToContinue;


    private Rigidbody2D rb;
    private Transform trans;
    private Vector2 move;
    private bool dead;
    /// <summary>
    /// 1 for a left-half tap, -1 for right-half, 0 for none; FixedUpdate consumes it.
    /// </summary>
    private int lastTap;
    /// <summary>
    /// Scoring factor that rises every tenth streak landing; a lost streak resets it to 1.
    /// </summary>
    private int level = 1;
    private int streak = 0;


    public Animator bloodSplatter;
    public Animator xplosion;


    
    void Awake()
    {
        // Same persistence rule as GameController: the first persistent copy survives, later
        // copies destroy themselves.
        if (isPersistant)
        {
            if (!instance)
            {
                instance = this;
            }
            else
            {
                DestroyObject(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance = this;
        }


        
        this.transform.parent = null;
    }

    void Start()
    {
        // Reads GameController.instance, so GameController's Awake must already have run.
        Time.timeScale = GameController.instance.globalTimeScale;
        plataformDuration = iniPlataformDuration;
        // Starts the difficulty ramp 3 s in and repeats it every 3 s.
        InvokeRepeating("IncDificulty", 3f, 3f);

        trans = transform;
        heroAc = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();


        cenouras = SIS.DBManager.GetFunds("coins");
        GameController.instance.UpdateCenouras(cenouras);

    }//enda start


    #region Dificulty
    /// <summary>
    /// While unpaused and above y 2, each call takes 0.1 s off plataformDuration. It stops once the
    /// value is no longer above 0.3, so from 2 it takes about seventeen calls.
    /// </summary>
    void IncDificulty()
    {
            if (!GameController.instance.paused)
            {
                if ((trans.position.y > 2) && (plataformDuration > .3f))
                {
                    plataformDuration = plataformDuration - .1f;
                }

              

            }


    }//enda IncDificulty


    #endregion

    /// <summary>
    /// Copies the current velocity and changes it only on a grounded step with a pending tap.
    /// Tapping the side the hero stands on jumps straight up; tapping the other side jumps across
    /// at speed.
    /// </summary>
    void FixedUpdate()
    {
        move = rb.velocity;

        if (isGrounded)
        {
            //if we are grounded then we can move and jump
            if (lastTap == 1)
            {                

                SoundController.instance.PlayJumpFX(UnityEngine.Random.Range(.4f, 1f));

                isGrounded = false;

                if (trans.position.x < 0)
                {
                    move.x = 0;
                    move.y = jumpSpeed;
                    trans.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    move.x = -speed;
                    move.y = jumpSpeed;
                }

            }

            if (lastTap == -1)
            {
                SoundController.instance.PlayJumpFX(UnityEngine.Random.Range(.4f, 1f));

                isGrounded = false;
                if (trans.position.x < 0)
                {
                    move.x = speed;
                    move.y = jumpSpeed;
                }
                else
                {
                    move.x = 0;

                    move.y = jumpSpeed;
                    trans.localScale = new Vector3(1, 1, 1);
                }

            }

            // Cleared only while grounded, so a tap made in the air stays pending and fires on the
            // first grounded step.
            lastTap = 0;

        }//end IF grounded 

        //update our velocity
        rb.velocity = move;
    }//enda fixedupdate



    void Update()
    {
        if (!GameController.instance.paused)
        {


            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {

                    // Only touches below two thirds of the screen height count; a touch exactly on
                    // the centre line counts as left.
                    if (touch.position.y < Screen.height / 1.5f)
                    {
                        if (touch.position.x > Screen.width / 2)
                        {
                            lastTap = -1;
                        }
                        if (touch.position.x <= Screen.width / 2)
                        {
                            lastTap = 1;
                        }
                    }//emda if height


                }//enda if began

            }//enda touch

        }//enda if paused

        // While grounded, the hero is snapped to x ±1.35 and faced to its column's side.
        if (isGrounded)
        {
            if (trans.position.x > 0)
            {
                trans.localScale = new Vector3(1, 1, 1);
                trans.position = new Vector3(1.35f, trans.position.y, 0);
            }
            else
            {
                trans.localScale = new Vector3(-1, 1, 1);
                trans.position = new Vector3(-1.35f, trans.position.y, 0);
            }


            heroAc.SetBool("isGrounded", isGrounded);
        }
        else
        {
            heroAc.SetBool("isGrounded", isGrounded);
            heroAc.SetFloat("velY", rb.velocity.y);
        }//emda if isgrounded

        // Falling faster than 35 units per second ends the run: the body turns kinematic, taps are
        // dropped and Die is called.
        if (rb.velocity.y < -35)
        {
            rb.isKinematic = true;
            lastTap = 0;

            GameController.instance.Die();
        }


    }//endauodate

	//Quando bate na plataforma
    void OnCollisionEnter2D(Collision2D col)
    {

        if (col.collider.tag == "plataforma" && !dead)
        {
            if (currentPlataforma != null)
            {
                currentPlataforma.StopThaTimer();
            }

            currentPlataforma = col.collider.GetComponent<Plataforma>();


            // Only landings while falling or at rest count; hitting a platform from below just
            // changes currentPlataforma.
            if (rb.velocity.y <= 0)
            {

                



                if (plataformaMaisAlta < trans.position.y)
                {
                    plataformaMaisAlta = trans.position.y + .7f;

                    streak++;
                    lastPlat = trans.position;

                    // With multiplier 1 and level 1, streak 10 gives round(1) + 1 = 2 points;
                    // level then becomes 2, and streak 15 gives round(3) + 1 = 4.
                    float points = Mathf.Round((scoreMultiplier + 1) * level * streak * .05f) + 1;
                    score = score + points;                    

                    GameController.instance.ShowMessage("+" + points.ToString(), 1, 26);
                    scoreLabelAC.Play("incScore");


                    // Every tenth streak landing raises the level and shows the multiplier message
                    // 0.2 s later.
                    if (streak % 10 == 0)
                    {
                        level++;
                        Invoke("extraBonus", .2f);
                    }


                    // Every twentieth streak landing awards one cenoura.
                    if (streak % 20 == 0)
                    {

                        cenouras++;
                        GameController.instance.UpdateCenouras(cenouras);
                    }

                }
                else
                {
                    // Any landing that does not pass the height bar, including the same platform
                    // again, resets streak and level.
                    GameController.instance.ShowMessage("Lost Streak!!", 1, 26);
                    streak = 0;
                    level = 1;
                }




                if (currentPlataforma != null)
                {
                    // The timer starts with the current plataformDuration, so landings get shorter
                    // timers as the ramp advances.
                    currentPlataforma.StartTimer(plataformDuration);
                }
                isGrounded = true;
                landingParticles.transform.position = new Vector3(trans.position.x, trans.position.y - 0.4f, 0);

                if (!landingParticles.isPlaying) landingParticles.Play();
                rb.velocity = Vector2.zero;
                GameController.instance.scoreLabel.text = score.ToString();

            }
        }//emda iftag



        // The base grounds the hero without scoring or starting any timer.
        if (col.collider.tag == "base" && !dead)
        {
            isGrounded = true;
            rb.velocity = Vector2.zero;


        }//fim if tag = base


    }//enda oncollisionenter



    void extraBonus()
    {
        GameController.instance.ShowMessage("multiplier x" + level, 2, 15);
    }//enda extrabonus

    void OnTriggerEnter2D(Collider2D other)
    {

        // The carrot is counted once: its collider is disabled at once, and the object is
        // destroyed 0.5 s later after its animation.
        if (other.tag == "CenouraBonus")
        {
            Destroy(other.gameObject,0.5f);
            cenouras++;
            other.GetComponent<Animator>().Play("carrotCatch");
            other.GetComponentInChildren<ParticleSystem>().Play();
            StartCoroutine( CatchCarrot(other.transform));
            GameController.instance.UpdateCenouras(cenouras);
            other.GetComponent<BoxCollider2D>().enabled = false;

        }


        // Stops and forgets the current platform so a later landing cannot restart its timer.
        if (other.tag == "reseterPlataforma" && !dead)
        {
            if (currentPlataforma != null)
            {
                currentPlataforma.StopThaTimer();
            }
            
            currentPlataforma = null;
        }
    }//enda on trigger enter 2d

  
    /// <summary>
    /// Lifts the carrot 0.4 units over about 0.1 s, since tempo grows by ten times deltaTime; Lerp
    /// clamps the last step onto finalPos.
    /// </summary>
    IEnumerator CatchCarrot(Transform cen)
    {
        float tempo = 0;
        Vector3 tempPos = cen.position;
        Vector3 finalPos = new Vector3(tempPos.x, tempPos.y + .4f, tempPos.z);
        while(tempo < 1)
        {
            tempo += 10 * Time.deltaTime;
            cen.position = Vector3.Lerp(tempPos, finalPos, tempo);


            yield return new WaitForEndOfFrame();
        }
    }//enda corutine anima cenoura

    void OnCollisionExit2D(Collision2D col)
    {

        if (col.collider.tag == "plataforma")
        {
            isGrounded = false;
        }

    }//enda oncollisionexit2d


    /// <summary>
    /// Plays the death effects, with the explosion at lastPlat, and calls Die through Morre 0.6 s
    /// later. Meanwhile, dead blocks platform and base collisions.
    /// </summary>
    public void ExplodeHero()
    {
        lastTap = 0;
        currentPlataforma = null;

        heroAc.Play("HeroDie");
        dead = true;
        bloodSplatter.SetTrigger("explode");
        xplosion.SetTrigger("explosion");
        xplosion.transform.position = new Vector3(lastPlat.x, lastPlat.y, -5);
        bloodSplatter.transform.position = new Vector3(trans.position.x, trans.position.y, -5);

        Invoke("Morre", 0.6f);
    }//enda explode hero

    void Morre()
    {
        GameController.instance.Die();
        currentPlataforma = null;
        dead = false;
    }//enda morre

    /// <summary>
    /// Full reset for a new run: difficulty, height bar, streak, level, score and multiplier return
    /// to start values and physics is re-enabled.
    /// </summary>
    public void ActivateRB()
    {
        Time.timeScale = GameController.instance.globalTimeScale;
        plataformDuration = iniPlataformDuration;
        //ativa heroi funcionamento
        plataformaMaisAlta = -1;
        rb.freezeRotation = true;
        trans.rotation = Quaternion.identity;
        rb.isKinematic = false;
        currentPlataforma = null;
        heroAc.Play("HeroStart");

        level = 1;
        streak = 0;
        score = 0;
        scoreMultiplier = 1;

        trans.position = new Vector2(-1.35f, -2.4f);


        lastTap = 0;


    }//emda activate rb

    /// <summary>
    /// Halts time and pauses until TapToContinue. Score, streak, level and the height bar are kept,
    /// so the next landing must still beat the old height.
    /// </summary>
    public void ActivateRBAfterAd()
    {        

        tapToContinue.SetActive(true);

        Time.timeScale = 0f;
        GameController.instance.paused = true;

        plataformDuration = iniPlataformDuration;
        

        //ativa heroi funcionamento
        rb.freezeRotation = true;
        trans.rotation = Quaternion.identity;
        rb.isKinematic = false;
        currentPlataforma = null;
        heroAc.Play("HeroStart");

        



        lastTap = 0;

    }//EMDA ActivateRBAfterAd

    public void TapToContinue()
    {
        tapToContinue.SetActive(false);
        GameController.instance.paused = false;
        Time.timeScale = GameController.instance.globalTimeScale;


        // Finds a platform within 0.7 units so the revived hero counts as grounded without a new
        // collision.
        Collider2D c = Physics2D.OverlapCircle(trans.position, 0.7f, layerMaskForGrounded);
        if (c != null && c.tag == "plataforma")
        {
            currentPlataforma = c.GetComponent<Plataforma>();
            isGrounded = true;
        }
    
    }//enda TapToContinue



}
