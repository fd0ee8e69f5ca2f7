using UnityEngine;

/// <summary>
/// One dino of the cave. CaveCameraScript sets its RunStatus to walk it between the middle of the
/// screen (x = 0) and either edge; a locked dino is shown dark.
/// </summary>
public class PlatformerController2dCave : MonoBehaviour
{
	public enum ActveStatus
	{
		LOCKED,
		UNLOCKED
	}

	public enum RunStatus
	{
		IDLE,
		RUN_MID_LEFT,
		RUN_RIGHT_MID,
		RUN_MID_RIGHT,
		RUN_LEFT_MID,
		GO_OUT,
		GO_IN
	}

	public RunStatus state = RunStatus.IDLE;
	// Set on the dino just earned: it waits in the middle, still locked, for the tap that unlocks it.
	public bool unlockDino;
	public float speed = 8f;
	// CaveCameraScript brings dinos in from x = 15 and x = -15.
	public float edgeX = 15f;

	private ActveStatus lockedStatus;
	private CaveCameraScript caveCameraScript;
	private Animator anim;

	public ActveStatus stateLocked
	{
		get
		{
			return lockedStatus;
		}
		set
		{
			lockedStatus = value;
			Color color = lockedStatus == ActveStatus.LOCKED ? new Color(0.1f, 0.1f, 0.1f, 1f) : Color.white;
			foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
				sprite.color = color;
		}
	}

	/// <summary>
	/// True while the dino walks; the arrows wait for it to stop.
	/// </summary>
	public bool isActive
	{
		get
		{
			return state != RunStatus.IDLE;
		}
	}

	/// <summary>
	/// CaveCameraScript enables this component in its Start, after choosing the current dino, so
	/// actualHero is known here. The other dinos leave the stage until an arrow calls them.
	/// </summary>
	void Start()
	{
		caveCameraScript = FindObjectOfType<CaveCameraScript>();
		anim = GetComponent<Animator>();
		if (caveCameraScript.actualHero == gameObject)
			arrived();
		else
			gameObject.SetActive(false);
	}

	void Update()
	{
		switch (state)
		{
		case RunStatus.RUN_MID_LEFT:
			if (walkTo(-edgeX))
				leave();
			break;
		case RunStatus.RUN_MID_RIGHT:
		case RunStatus.GO_OUT:
			if (walkTo(edgeX))
				leave();
			break;
		case RunStatus.RUN_RIGHT_MID:
		case RunStatus.RUN_LEFT_MID:
		case RunStatus.GO_IN:
			if (walkTo(0f))
				arrived();
			break;
		}
	}

	/// <summary>
	/// One frame's step towards targetX, facing the way it walks; true once there.
	/// </summary>
	private bool walkTo(float targetX)
	{
		Vector3 position = transform.position;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * Mathf.Sign(targetX - position.x);
		transform.localScale = scale;
		position.x = Mathf.MoveTowards(position.x, targetX, speed * Time.deltaTime);
		transform.position = position;
		anim.SetFloat("Speed", speed);
		return position.x == targetX;
	}

	private void leave()
	{
		state = RunStatus.IDLE;
		anim.SetFloat("Speed", 0f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Standing in the middle the dino can be tapped: CheckDinoTap opens the tap area, or, for the
	/// dino waiting to be unlocked, the area opens at once while the UI stays locked.
	/// </summary>
	private void arrived()
	{
		state = RunStatus.IDLE;
		anim.SetFloat("Speed", 0f);
		if (unlockDino)
			GameObject.Find("DinoTapCollider").GetComponent<BoxCollider2D>().enabled = true;
		else
			caveCameraScript.CheckDinoTap();
	}
}
