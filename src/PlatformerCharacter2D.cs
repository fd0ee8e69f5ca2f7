/*
 * Drives the runner character from the per-frame inputs passed to Move: horizontal speed, ground
 * jumps with an optional air jump, dropping through one-way platforms, a downward push in the air,
 * attacks and the knocked state. FixedUpdate decides whether the character is grounded and whether
 * the floor collider is switched off. Move then uses those results for its jump and drop logic.
 * Timed flags for the jump cooldown, the drop window, the down push and the knock are cleared by
 * coroutines or Invoke. Roar and blink animations loop through coroutines that restart themselves
 * by name, so they can also be stopped by name.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class PlatformerCharacter2D : MonoBehaviour
{

    [SerializeField]
    protected float maxSpeed = 20f;                    // The fastest the player can travel in the x axis
    protected float jumpForce = 85f;                  // Amount of force added when the player jumps.
    protected float crouchSpeed = .5f;                  // Amount of maxSpeed applied to crouching movement. 1 = 100%
    /// <summary>
    /// Picks the roar sound: 1 plays the first-stage roar, and any other value plays the generic
    /// roar.
    /// </summary>
    public int heroState = 1; // 1 is default dino

    [SerializeField]
    protected bool airControl;                 // Whether or not a player can steer while jumping;
    [SerializeField]
    private LayerMask whatIsGround;          // A mask determining what is ground to the character
    /// <summary>
    /// While true, FixedUpdate disables the floor collider, so the character passes through
    /// platforms.
    /// </summary>
    protected bool oneWayPlatform;
    protected Transform groundCheck;    // A position marking where to check if the player is grounded.

    private float groundedRadius = 0.5f;
    /// <summary>
    /// Set for 0.4 s by a down press on the ground; while set and above y -2, the character counts
    /// as airborne and falls through.
    /// </summary>
    protected bool downTrigger = false;
    private Transform ceilingCheck;   // A position marking where to check for ceilings
    private float ceilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up
    protected float move;
    protected float moveVelocity;
    public float moveSmoothTime = 0.3f;
    public Rigidbody2D rigBody;
    public float roarFrequency = 15f;
    public Animator anim;                      // Reference to the player's animator component.
    protected CircleCollider2D floorCollider;
    private bool isAttack = false;
    protected bool isCrouch = false;
    protected bool isKnocked = false;
	protected bool isHitSlow = false;
    public bool grounded { get; protected set; }
    protected float maxVelocityY = 18;
    protected float minVelocityY = -22;
    public bool isSwamp;
    public bool isLava;
    /// <summary>
    /// In a swamp this halves the target speed at once instead of easing toward it.
    /// </summary>
    protected float swampFactor = 0.5f;

    /// <summary>
    /// Limits the mid-air downward push to once per 0.3 s.
    /// </summary>
    private bool isDownForce = false;

    //Jump
    protected bool doubleJump = false;
    /// <summary>
    /// Cleared for 0.11 s after each ground jump, so a single press can't jump again while still
    /// touching ground.
    /// </summary>
    protected bool jumpReset = true;
    protected bool doubleJumpEnabled;
    protected float blinkTime = 5;

    protected HeroGameState heroGameState;
    protected GameManagerScript gameMangerScript;

    //Footstep sounds
    protected bool isFirstStep;

    //Dust particle effect
    public ParticleSystem DoubleJumpFx;
    protected Vector2 rigidBodySpeedLimit=new Vector2();
    /// <summary>
    /// Velocity forced once the character sinks below y -4, moving it right and down at 8 units per
    /// second on each axis.
    /// </summary>
    private Vector2 fallDown = new Vector2(8, -8);
    protected Vector2 velVector;

    protected Transform cachedTransform;

    public ParticleSystem dustSystem;

    /// <summary>
    /// Children are looked up by path, so GroundCheck and its RunDustEffect must exist;
    /// DoubleJumpFx falls back to the run dust when no poof effect is found.
    /// </summary>
    void Awake()
    {
        // Setting up references.
        cachedTransform = transform;
        groundCheck = cachedTransform.Find("GroundCheck");
        ceilingCheck = cachedTransform.Find("dino_upper_body/dino_head/CeilingCheck");
        anim = GetComponent<Animator>();
        floorCollider = GetComponent<CircleCollider2D>();
        rigBody = rigidbody2D;

        //We start the auto roar
        StartCoroutine("AutoRoar");

        StartCoroutine("Blink");

        if (DoubleJumpFx == null)
        {
            if (cachedTransform.Find("GroundCheck/DoubleJumpPoofFx"))
            {
                DoubleJumpFx = cachedTransform.Find("GroundCheck/DoubleJumpPoofFx").gameObject.GetComponent<ParticleSystem>();
            }
            else
            {
                DoubleJumpFx = cachedTransform.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
            }
        }

        dustSystem = transform.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
    }

    void Start()
    {
        gameMangerScript = GameManagerScript.Instance;
        heroGameState = gameMangerScript.heroGameState;
    }

    public void SetDoubleJump(bool value)
    {
        doubleJumpEnabled = value;
    }

    protected void FixedUpdate()
    {
        // During the drop window, above y -2 the ground check is skipped, which forces airborne
        // and turns off the floor collider; lower down the normal check applies.
        if (downTrigger)
        {
            //We fall
            if (cachedTransform.position.y > -2)
            {
                grounded = false;
                oneWayPlatform = true;
            }
            else
            {
                grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

                if (grounded == false || rigBody.velocity.y > 5)
                {
                    oneWayPlatform = true;
                    grounded = false;
                }
                else
                {
                    oneWayPlatform = false;
                }
            }
        }
        else
        {
            // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
            // This can be done using layers instead but Sample Assets will not overwrite your project settings.
            grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

            // A ground hit counts only while rising slower than 5, so jumping up through a
            // platform doesn't land on it mid-rise.
            if (grounded == false || rigBody.velocity.y > 5)
            {
                oneWayPlatform = true;
                grounded = false;
            }
            else
            {
                oneWayPlatform = false;
            }
        }

        //Just for safely purposes
        if (rigBody.velocity.y < minVelocityY)
        {
            // Falling speed is capped by setting it to exactly -22 while x is kept.
            rigidBodySpeedLimit.x = rigBody.velocity.x;
            rigidBodySpeedLimit.y = minVelocityY;
            rigBody.velocity = rigidBodySpeedLimit;
        }

        //Just for safely purposes
        else if (rigBody.velocity.y > maxVelocityY)
        {
            // Rising faster than 18 scales the whole velocity by 0.7 each step, e.g. 20 up becomes
            // 14, and x shrinks too.
            rigBody.velocity *= 0.7f;
        }

        // Re-enables the floor collider when falling faster than 3 outside a drop, or falling at
        // all below y -1.35, so the character can land again.
        if ((rigBody.velocity.y < -3 && downTrigger == false) || (rigBody.velocity.y < 0 && cachedTransform.position.y < -1.35f))
            oneWayPlatform = false;

        floorCollider.enabled = !oneWayPlatform;

        if (grounded)
        {
            anim.SetFloat("vSpeed", 0);
        }
        else
        {
            // Being airborne clears the swamp flag, so SetIsSwamp must set it again after landing
            // for swamp movement to apply.
            isSwamp = false;
            anim.SetFloat("vSpeed", rigBody.velocity.y);
        }

        // Set the vertical animation
        anim.SetBool("Ground", grounded);
    }

    void OnEnable()
    {
        ResetState();
    }

    public bool getIsAttack()
    {
        return isAttack;
    }

    
    /// <summary>
    /// Only 0 and 1 change the flag; 1 also plays the jaw snap, and other values are ignored.
    /// </summary>
    public void setIsAttack(int value)
    {
        switch (value)
        {
            case 0:
                isAttack = false;
                break;
            case 1:
                isAttack = true;
                GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.JawSnap);
                break;

        }

    }

    /// <summary>
    /// A knock happens only on the ground and not while already knocked; it blocks Move's input for
    /// 1.3 s, and ResetKnocked then also ends any hit slowdown.
    /// </summary>
    public void Hit()
    {
        if (!isKnocked)
        {
            if (grounded)
            {
                anim.SetTrigger("Hit2");
                isKnocked = true;
                Invoke("ResetKnocked", 1.3f);
            }
        }
    }

    public void Dead()
    {
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        anim.SetBool("Death", true);
    }

	public void SetIsHitSlow()
	{
		isHitSlow = true;
	}

    void ResetKnocked()
    {
        isKnocked = false;
		isHitSlow = false;
    }

    public void Move(float newMove, bool crouch, bool jump, bool attack, bool down, bool isTutorial = false)
    {
        //We only will make or able to move the character only if the Player doesnt get knocked
        if (isKnocked==false)
        {
            // Factors multiply: crouching halves the target, so crouch plus the input's slow
            // factor gives 0.25.
            newMove = crouch ? newMove * crouchSpeed : newMove;

            if (!isTutorial)
            {
                // Outside swamps, SmoothDamp eases move toward the target over about 0.3 s,
                // carrying moveVelocity between calls; the tutorial sets move directly.
                move = isSwamp ? newMove * swampFactor :
                Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
            }
            else
            {
                move = newMove;
            }

            // Down on the ground opens the drop window and cancels crouch; in the air it zeroes
            // vertical speed and adds a downward impulse of 85 / 4 = 21.25.
            if (down && grounded)
            {
                setDownTrigger(true);
                crouch = false;
            }
            else if (down && !grounded && !isDownForce)
            {
                velVector = rigBody.velocity;
                velVector.y = 0;
                rigBody.velocity = velVector;
                rigidbody2D.AddForce(new Vector2(0, -jumpForce / 4f), ForceMode2D.Impulse);
                isDownForce = true;

                StartCoroutine("CancelIsDownForce");  

            }

            isCrouch = crouch;
            anim.SetBool("Crouch", crouch);

        }
			//Until we stop getting punched our hero just move slowly
			else if (isHitSlow) 
			{	
				// While knocked with hit slow on, move eases toward 0.4; while knocked without it,
				// move keeps its last value.
				move = Mathf.SmoothDamp (move, 0.4f, ref moveVelocity, moveSmoothTime);	
			}

        // Horizontal velocity is move × maxSpeed, e.g. 1 × 10 = 10 after ResetState; it is written
        // only when grounded or with air control.
        if (grounded || airControl)
        {
            anim.SetFloat("Speed", Mathf.Abs(move));
            velVector = rigBody.velocity;
            velVector.x = move * maxSpeed;
            rigBody.velocity = (cachedTransform.position.y > -4) ? velVector : fallDown;
        }
        // If the player should jump...
        if (grounded && jump && !oneWayPlatform && !isKnocked && jumpReset)
        {
            // Starts the 0.11 s cooldown and clears the animator's Ground flag at once, without
            // waiting for FixedUpdate.
            jumpReset = false;
            DoubleJumpFx.Play();
            StartCoroutine(resetJump(0.11f));


            // Add a vertical force to the player.
            anim.SetTrigger("Jump");
            anim.SetBool("Ground", false);
            if (isSwamp)
            {
                rigidbody2D.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            }
        }

        //If double jump is enabled
        if (doubleJumpEnabled)
        {
            // If the player presses jump and hasn't used the double jump
            if (!grounded && jump && !doubleJump && !isKnocked)
            {
                //if it isnt falling, we push it upper
                rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);

                doubleJump = true;
                DoubleJumpFx.Play();

                gameMangerScript.PlayDinoSound(SoundNames.DinoJump);
            }
            //We reset the double jump
            if (grounded)
            {
                // Landing re-arms the air jump; on the frame of a ground jump grounded is still
                // true, so the air jump needs a later press while airborne.
                doubleJump = false;
            }
        }

        if (attack && !isKnocked)
        {
            anim.SetTrigger("Attack");

        }

    }

    IEnumerator CancelIsDownForce() {  
        yield return new WaitForSeconds(0.3f);
        isDownForce = false;
    }

    protected IEnumerator resetJump(float time)
    {
        yield return new WaitForSeconds(time);
        jumpReset = true;
    }

    /// <summary>
    /// An open window isn't extended by repeated presses; false closes it at once.
    /// </summary>
    protected void setDownTrigger(bool value)
    {
        if (value)
        {
            if (!downTrigger)
            {
                downTrigger = true;
                Invoke("cancelDownTrigger", 0.4f);
            }
        }
        else
        {
            downTrigger = false;
        }
    }

    void cancelDownTrigger()
    {
        downTrigger = false;
    }

    /// <summary>
    /// Each pass waits roarFrequency seconds, plays the roar and starts a fresh copy of itself by
    /// name.
    /// </summary>
    IEnumerator AutoRoar()
    {
        yield return new WaitForSeconds(roarFrequency);

        switch (heroState)
        {
            case 1:
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoS1Roar_1);
                break;

            default:
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoRoar);
                break;
        }

        anim.SetTrigger("Roar");
        StartCoroutine("AutoRoar");
    }

    public void SetIsSwamp(bool value)
    {
        isSwamp = value;
    }

    public void SetIsLava(bool value)
    {
        isLava = value;
    }

    public void EndChase()
    {
        isHitSlow = true;
    }

    public void ChaseKill()
    {
    }

    public void LyingDead()
    {
        anim.SetTrigger("Hit2");
        isHitSlow = true;
    }

    /// <summary>
    /// Plays only while the hero is alive, but keeps looping every blinkTime seconds.
    /// </summary>
    IEnumerator Blink()
    {
        yield return new WaitForSeconds(blinkTime);

        if (GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive)
        {
            anim.SetTrigger("Blink");
        }
        StartCoroutine("Blink");
    }

    /// <summary>
    /// Each step clears the swamp and lava flags, so a swamp step sound needs the flag set again
    /// before the next step.
    /// </summary>
    public void AnimatorStepSound()
    {
        if (!isSwamp)
        {
            GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoStep);
        }
        else
        {
            GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
        }

        SetIsSwamp(false);
        SetIsLava(false);
    }

    /// <summary>
    /// Alternates two swamp step sounds through isFirstStep, and does nothing outside a swamp.
    /// </summary>
    public void AnimatorStepSwampSound()
    {
        if (isSwamp && !isLava)
        {
            if (isFirstStep)
            {
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
            }
            else
            {
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2);
            }
            isFirstStep = !isFirstStep;

            SetIsSwamp(false);
            SetIsLava(false);
        }
        else if (isSwamp && isLava)
        {
            if (isFirstStep)
            {
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
            }
            else
            {
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2);
            }
            isFirstStep = !isFirstStep;

            SetIsSwamp(false);
            SetIsLava(false);
        }
    }


    public void AnimatorRoarSound()
    {
        switch (heroState)
        {
            case 1:    
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stopping the loops before starting them keeps a single roar loop and a single blink loop
    /// running; maxSpeed goes back to 10, which SuperSpeed raises to 15.
    /// </summary>
    public virtual void ResetState()
    {
        anim.SetBool("Death", false);
        anim.Play("Idle", 0);
        anim.Play("IdleAttack", 1);
        isKnocked = false;
        SetIsSwamp(false);
        SetIsLava(false);
        maxSpeed = 10;
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        StartCoroutine("AutoRoar");
        StartCoroutine("Blink");
    }



    public void SuperSpeed(bool on)
    {
        if (on)
        {
            maxSpeed = 15;
        }
        else
        {
            maxSpeed = 10;
        }
    }

    
}
