/*
 * Controls a small runner enemy. Every 0.2 s after enabling it checks whether it is less than 9
 * units ahead of the hero and then starts running. Update then moves it forward with a wobble, and
 * it jumps at JumpTrigger zones. FixedUpdate switches its floor collider off while airborne so it
 * can pass up through platforms. If the hero's head touches it while the hero is attacking, it
 * dies once, spawns blood and an eat effect parented to the camera, and awards 20 meats.
 */
using UnityEngine;
using System.Collections;

public class EnemyRunnerController : MonoBehaviour

{
	bool oneWayPlatform;
	bool facingRight = true; // For determining which way the player is currently facing.

    public enum RunTypes
    {
	    chasing,
	    fleeing
    }

    public RunTypes RunType = RunTypes.fleeing;

	public float maxSpeed = 10f;
	private float jumpForce = 22f;
	[SerializeField] private LayerMask whatIsGround; // A mask determining what is ground to the character
	private Transform groundCheck; // A position marking where to check if the player is grounded.
	private float groundedRadius = 0.02f; // Radius of the overlap circle to determine if grounded
	private bool downTrigger = false;
	private bool isKnocked = false;
	private bool isDead = false;
	private bool isHitSlow = false;

	public float moveSmoothTime = 0.3f;
	private bool isWait = true;
	bool isStarting = true;
	protected float move;
	protected float moveVelocity;
	private Animator anim; // Reference to the player's animator component
	private CircleCollider2D floorCollider;
	private Camera mainCamera;

	public float animSpeedRate = 1;

	// add some random shift to all enemies
	private float randomShift;

	private Vector3 worldPosition;

	// Detct hero to persecute
	private float heroDistance;
	private GameObject hero;
	private bool bloodSpawned = false;
	private float lastJump;

	public bool grounded { get; private set; }

	void Awake()
	{
		groundCheck = transform.Find("GroundCheck");
		anim = GetComponent<Animator>();
		floorCollider = GetComponent<CircleCollider2D>();
		mainCamera = Camera.main;
		randomShift = UnityEngine.Random.Range (-2.0f, 2.0f);
		hero = GameObject.FindGameObjectWithTag ("Hero");
        _rigidbody2D = rigidbody2D;
        eatEnemyFx = ObjectPool.findPrefabByName("EatEnemyEffect");
	}

	void OnEnable()
	{
		// Each enable resets the death flags and waits for the hero again, so a reused object
		// starts fresh.
		Init();
	}

	private void Init(){
		bloodSpawned = false;
		isDead = false;
		isWait = true;
		grounded = true;
		anim.SetBool("Ground", grounded);
        StartCoroutine(CheckHeroPos(0.2f));
	}

	public void Hit()
	{
		anim.SetTrigger ("Death_1");
		isKnocked = true;
		// The knockback lasts 1.3 s. After that ResetKnocked sets the dead flag for the animator.
		Invoke ("ResetKnocked", 1.3f);
	}

	public void SetIsHitSlow()
	{
		isHitSlow = true;
	}

	private void ResetKnocked()
	{
		isKnocked = false;
		isHitSlow = false;
		isDead = true;
		anim.SetBool ("isDead", isDead);
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(!isDead && !bloodSpawned && coll.gameObject.tag == "HeroHead")
		{
		    if (GetPlatformer(coll).getIsAttack())
		    {
		        GetHit();
		    }
		}
		else if(!isDead && coll.gameObject.tag == "JumpTrigger" && grounded && Time.time - lastJump > 0.5f)
		{
			lastJump = Time.time;
			// Clearing grounded at once blocks another jump before the next FixedUpdate check.
			this.grounded = false;
			_rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
		}
	}

	GameObject eatEnemyFx;

    void GetHit()
    {
        isDead = true;
        bloodSpawned = true;
        Hit();

        // Blood appears at a random point within one unit of the enemy. The eat effect appears 1
        // unit left of it and 2 units up.
        var pos = new Vector2(this.transform.position.x, this.transform.position.y) + UnityEngine.Random.insideUnitCircle;
        var blood = ObjectPoolExtensions.Spawn(ObjectPool.instance.startupPools[5].prefab, pos);

        pos = new Vector2(this.transform.position.x - 1,
            this.transform.position.y + 2);
        var eatFx = ObjectPoolExtensions.Spawn(eatEnemyFx, pos);
        // Parenting the effects to the camera keeps them on screen as it scrolls.
        eatFx.transform.parent = Camera.main.transform;

        GameManagerScript.Instance.heroGameState.collectMeats(20);
        blood.transform.parent = Camera.main.transform;
        // Sorting order 1000 on the Foreground layer draws the blood over the scene.
        blood.particleSystem.renderer.sortingLayerName = "Foreground";
        blood.particleSystem.renderer.sortingOrder = 1000;

        GameManagerScript.Instance.EventEatSmallDino();
    }

	IEnumerator CheckStates()
	{
		while (true){
			yield return new WaitForSeconds(0.05f);

			anim.SetBool("Ground", grounded);

			// While grounded, vSpeed reads 0 so small bumps do not trigger airborne animation.
			if(!grounded)
				anim.SetFloat ("vSpeed", _rigidbody2D.velocity.y);
			else
				anim.SetFloat ("vSpeed", 0);
			
		}
	}

	void Update()
	{
		if(!isDead && !isWait){
			Move(1, false);
		}
	}

	void OnTriggerStay2D(Collider2D coll) {
	    // This catches a hero who starts attacking while already overlapping. bloodSpawned
	    // prevents a second kill.
	    if (coll.gameObject.tag == "HeroHead" && !bloodSpawned && !isDead)
	    {
            if (GetPlatformer(coll).getIsAttack())
	        {
	            GetHit();
	        }
	    }
	}

	PlatformerCharacter2D platformer;

	private PlatformerCharacter2D GetPlatformer(Collider2D coll)
	{
	    if (!platformer)
	        platformer = coll.gameObject.GetComponentInParent<PlatformerCharacter2D>();

        return platformer;
	}

	void FixedUpdate ()
	{
		// Set whether grounded or not grounded
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

		// The collider is off while airborne or rising faster than 5. A fall faster than 10 turns
		// it back on so the enemy can land.
		if (!grounded || _rigidbody2D.velocity.y >5) {
			oneWayPlatform = true;
			grounded = false;
		}

		else {
			oneWayPlatform=false;
		}

		if (_rigidbody2D.velocity.y < -10) {
			oneWayPlatform = false;
		}

		floorCollider.enabled = !oneWayPlatform;
	}

    Vector2 velVector;
    Rigidbody2D _rigidbody2D;

    public void startRun(){
		isWait = false; 
		// For 2 s after starting, Move holds a fixed pace.
		Invoke("cancelIsStarting", 2);
		StartCoroutine (CheckStates());
	}

	public bool isDinoKnocked(){
		return isKnocked;
	}

	public virtual void Move(float newMove, bool attack)

	{

		if(isStarting)
		{
			// While starting, the damping always begins from 1.1, so move stays near 1.1 and a
			// maxSpeed of 10 gives about 11.
			move = Mathf.SmoothDamp(1.1f, newMove, ref moveVelocity, moveSmoothTime);
		}

		else if (!isKnocked) {
			float wobble = Mathf.Sin((Time.time+randomShift)*1.5f)*0.25f;
			newMove += wobble;
			// Smoothly change the player's current move to the new movement
			move = Mathf.SmoothDamp (move, newMove, ref moveVelocity, moveSmoothTime);
		} else if(isHitSlow) {
			move = Mathf.SmoothDamp (move, 0.4f, ref moveVelocity, moveSmoothTime);
		}

		// If the player is grounded
		if (grounded) {	
			
			anim.SetFloat("Speed", Mathf.Abs (move * animSpeedRate));
			velVector = _rigidbody2D.velocity;
			velVector.x = move * maxSpeed;
			_rigidbody2D.velocity = velVector;
		}
	}

	private void cancelIsStarting()
	{
		isStarting = false;
	}

	IEnumerator CheckHeroPos(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		heroDistance = transform.position.x-hero.transform.position.x;
			
		// This is also true when the hero is ahead, because the distance is then negative.
		if(heroDistance<9) {
			startRun();
		} else {
			StartCoroutine(CheckHeroPos(waitTime));
		}
	}
}
