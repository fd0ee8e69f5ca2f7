/*
 * Drives a large enemy along x: each physics step checks ground contact, feeds the animator and
 * sets horizontal velocity to a smoothed, wobbling speed factor times maxSpeed. Public calls such
 * as ResetState, ChaseEnd, CutScene, Slow, SlowToWin and RunFast change maxSpeed, the trigger mode
 * or kinematics. They also start timed coroutines that later stop and roar, deactivate the object
 * or end the game. ResetState, ChaseEnd and CutScene first stop all coroutines, so only their own
 * sequence keeps running.
 */
using UnityEngine;
using System.Collections;

public class EnemyChasingController : MonoBehaviour
{
	public enum TriggerModes
	{
		none,
		escaping,
		chasing
	}

	TriggerModes triggerMode = TriggerModes.none;

	public float maxSpeed = 10f;
	[SerializeField] private LayerMask whatIsGround; // A mask determining what is ground to the character
	private Transform groundCheck; // A position marking where to check if the player is grounded.
	private float groundedRadius = 0.02f; // Radius of the overlap circle to determine if grounded
	public float moveSmoothTime = 0.3f;
	private float move;
	private float moveVelocity;
	private Animator anim; // Reference to the player's animator component
	private CircleCollider2D floorCollider;
	private Camera mainCamera;

	public float animSpeedRate = 1;

	// add some random shift to all enemies
	private float randomShift;

	private Vector3 worldPosition;

	// Detct hero to persecute
	private float distToHero;
	private GameObject hero;
	private float speed = 1;

	private ParticleSystem dustSystem;

	private bool isCollideHero = false;
	private bool winMode;

	public bool grounded { get; private set; }

	void Awake()
	{
		hero = GameObject.FindGameObjectWithTag("Hero");
		anim = GetComponent<Animator>();
		groundCheck = transform.Find("GroundCheck");
		mainCamera = Camera.main;
		dustSystem = GetComponentInChildren<ParticleSystem>();
		// OnEnable uses this cached body, and Unity calls Awake before the first OnEnable, so it
		// is set in time.
		_rigidbody2D = rigidbody2D;
	}

	void OnEnable()
	{
		// A per-enable offset in seconds, in the range -2 to 2, for the sine wobble in Move, so
		// enemies enabled together do not pulse in step.
		randomShift = UnityEngine.Random.Range(-2.0f, 2.0f);
		transform.localEulerAngles = Vector3.zero;
		_rigidbody2D.angularVelocity = 0f;

		speed = 1f;
		_rigidbody2D.velocity = Vector2.zero;
		anim.SetBool("Stop", false);
		if(dustSystem)
		{
			dustSystem.enableEmission = true;
		}
		isCollideHero = false;
	}
		
	void FixedUpdate()
	{
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
		anim.SetBool("Ground", grounded);
		// speed stays 1 until CheckObstaclePos sets it to 0.
		Move(speed);
		anim.SetFloat("vSpeed", _rigidbody2D.velocity.y);
		anim.SetFloat("Speed", move);

	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Hero"){
			// A dead hero gets the kill animation only once per enable, because isCollideHero
			// stays set until OnEnable clears it.
			if(GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.dead && !isCollideHero){
				isCollideHero = true;
				coll.gameObject.GetComponent<CharacterBehaviourScript>().chaseKillAnim();
			} else if(winMode){
				// After SlowToWin, the first contact only clears winMode and leaves the speed
				// unchanged.
				winMode = false;
			} else {
				// Every other contact cuts the top speed by 10%, so 10 becomes 9 and then 8.1.
				maxSpeed = maxSpeed*0.9f;
			}
		}
	}

	public void Move(float newMove)
	{
		// The wobble is ±0.25 with a period of about 4.2 s. With a target of 1 and maxSpeed 10, x
		// velocity settles between 7.5 and 12.5.
		float wobble = Mathf.Sin((Time.time+randomShift)*1.5f)*0.25f;
		newMove += wobble;
		move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
		velVector = _rigidbody2D.velocity;
		velVector.x = move * maxSpeed;
		_rigidbody2D.velocity = velVector;
	}
		
	IEnumerator CheckHeroPos()
	{
		// This value is positive when the hero is ahead at a larger x.
		distToHero = hero.transform.position.x - transform.position.x;
		switch (triggerMode) {
		case TriggerModes.chasing:
			break;
		case TriggerModes.escaping:
			// Further than 6.5 ahead, the check repeats on the next frame in a fresh coroutine.
			// Between 6.0 and 6.5 it triggers the attack. At 6.0 or less, polling stops.
			if (distToHero > 6.5f) {

				yield return 0;
				
				StartCoroutine(CheckHeroPos());
			} else if(distToHero > 6.0f) {

				yield return 0;
				
				anim.SetTrigger ("Attack");
				StartCoroutine(PersecuteHero());
			}
			break;
		default:
			break;
		}
	}

	IEnumerator CheckObstaclePos(float wait)
	{
		yield return new WaitForSeconds(wait);

		// Zeroing both maxSpeed and speed keeps the enemy still even though FixedUpdate keeps
		// calling Move.
		maxSpeed = 0;
		speed = 0;
		anim.SetFloat("Speed", 0);
		anim.SetTrigger ("Roar");
		anim.SetBool("Stop", true);
		dustSystem.enableEmission = false;

		Camera.main.GetComponent<Camera2DFollow>().DelayCameraFollowTarget(2.5f,Camera2DFollow.FollowTarget.HERO);
	}

	IEnumerator PersecuteHero()
	{
		yield return new WaitForSeconds(0.5f);
		// Slows time to 0.1 before ending the game through the controller on the GUI object.
		GameObject.Find("GUI").GetComponent<RunnerGameController>().setTimeSpeed(0.1f);
		GameObject.Find("GUI").GetComponent<RunnerGameController>().GameOver(0.1f, true);
	}

	public void Slow()
	{
		maxSpeed = 8;
		// The speed goes 8, then 6 after 2 s, then 0 after 3 s, and the object is deactivated
		// after 5 s.
		StartCoroutine(SlowToZero());
	}

	public void SlowToWin()
	{
		_rigidbody2D.isKinematic = false;
		maxSpeed = 6;
		winMode = true;
	}

	IEnumerator SlowToZero(){
		yield return new WaitForSeconds(2f);
		maxSpeed = 6;
		yield return new WaitForSeconds(1f);
		maxSpeed = 0;
		yield return new WaitForSeconds(2f);
		this.gameObject.SetActive(false);
	}

	public void ChaseEnd()
	{
		StopAllCoroutines();
		_rigidbody2D.isKinematic = false;
		gameObject.SetActive(true);
		maxSpeed = 14;
		triggerMode = TriggerModes.escaping;
		// Escaping mode with maxSpeed 14 starts the distance polling that can end the game.
		StartCoroutine(CheckHeroPos());
	}

	public void CutScene(int id){
		switch (id) {
			case 1:
				StopAllCoroutines();
				gameObject.SetActive(true);
				maxSpeed = 9.5f;
				triggerMode = TriggerModes.escaping;
				StartCoroutine(CheckObstaclePos(4.0f));
			break;
		default:
			break;
		}
	}

	public void ResetState(bool escapingEnemy = false)
	{
		_rigidbody2D.isKinematic = false;
		StopAllCoroutines();
		gameObject.SetActive(true);
		if (escapingEnemy)
		{
			transform.localScale = new Vector3 (0.25f, 0.25f, 1.0f);
			transform.position = DinoRunner.Constants.enemyEscapingInitialPosition;

			maxSpeed = 10;
			return;
		}

		// The chasing scale shrinks as the level number grows, while an escaping enemy always uses
		// 0.25.
		transform.localScale = new Vector3 (GetChasingHeroScale(), GetChasingHeroScale(), 1.0f);
		transform.position = DinoRunner.Constants.enemyChasingInitialPosition;
		maxSpeed = 10.1f;
	}

	private float GetChasingHeroScale()
	{
		// Levels below 10 give 0.5. Level 20 gives 0.35, and level 37 or higher gives 0.25.
		if(GameManagerScript.CurrentLevelNumber < 10)
		{
			return 0.5f;
		}

		if(GameManagerScript.CurrentLevelNumber < 19)
		{
			return 0.42f;
		}

		if(GameManagerScript.CurrentLevelNumber < 28)
		{
			return 0.35f;
		}

		if(GameManagerScript.CurrentLevelNumber < 37)
		{
			return 0.31f;
		}

		return 0.25f;
	}

	public void RunFast()
	{
		StartCoroutine(Run());
	}

	IEnumerator Run(){
		// While kinematic, the body still moves by the velocity Move sets. The speed ramps 12, 13
		// and 17 over 1 s, and the object is deactivated 4 s after the start.
		_rigidbody2D.isKinematic = true;
		maxSpeed = 12;
		yield return new WaitForSeconds(0.5f);
		maxSpeed = 13;
		yield return new WaitForSeconds(0.5f);
		maxSpeed = 17;
		yield return new WaitForSeconds(3f);
		this.gameObject.SetActive(false);
	}

	Vector2 velVector;
	Rigidbody2D _rigidbody2D;
}
