using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: keeps the camera level with the followed hero or enemy, ahead of it by the
/// follow mode's offset, and zooms and shakes the camera.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
	public enum FollowTarget
	{
		NONE,
		HERO,
		ENEMY
	}

	public enum FollowModes
	{
		standard,
		chasing,
		escaping
	}

	/// <summary>
	/// How far ahead of the target the camera looks, per FollowModes value. Chasing and escaping
	/// look less ahead so the enemy behind the hero stays in view.
	/// </summary>
	public float[] modeOffsets = { 6f, 3f, 0f };
	public float offsetSpeed = 4f;
	public float zoomSpeed = 2f;

	private Transform target;
	private float offset;
	private float targetOffset;
	private float baseSize;
	private float zoomSize;
	private bool isZooming;
	private float shakeTime;
	private Vector2 shakeAmount;
	private Vector3 shakeOffset;
	private float depth;

	void Awake ()
	{
		baseSize = camera.orthographicSize;
		depth = transform.position.z;
	}

	void LateUpdate ()
	{
		Vector3 position = transform.position - shakeOffset;
		if (target) {
			offset = Mathf.MoveTowards (offset, targetOffset, offsetSpeed * Time.deltaTime);
			position.x = target.position.x + offset;
		}
		// The camera keeps its own depth, whatever a caller sets, so the GUI in front of it stays in front.
		position.z = depth;

		// Zooming runs on unscaled time: it is used while the game is frozen.
		if (isZooming) {
			camera.orthographicSize = Mathf.MoveTowards (camera.orthographicSize, zoomSize, zoomSpeed * IndependentTime.deltaTime);
			isZooming = camera.orthographicSize != zoomSize;
		}

		shakeOffset = Vector3.zero;
		if (shakeTime > 0) {
			shakeTime -= Time.deltaTime;
			shakeOffset = new Vector3 (Random.Range (-shakeAmount.x, shakeAmount.x), Random.Range (-shakeAmount.y, shakeAmount.y), 0);
		}
		transform.position = position + shakeOffset;
	}

	/// <summary>
	/// The camera eases over to a new target from where it stands.
	/// </summary>
	public void SetFollowTarget (FollowTarget followTarget)
	{
		switch (followTarget) {
		case FollowTarget.HERO:
			target = FindObjectOfType<CharacterBehaviourScript> ().transform;
			break;
		case FollowTarget.ENEMY:
			target = FindObjectOfType<SpawnerManager> ().chasingEnemy.transform;
			break;
		default:
			target = null;
			return;
		}
		offset = transform.position.x - target.position.x;
	}

	public void DelayCameraFollowTarget (float delay, FollowTarget followTarget)
	{
		StartCoroutine (DelayedFollowTarget (delay, followTarget));
	}

	private IEnumerator DelayedFollowTarget (float delay, FollowTarget followTarget)
	{
		yield return new WaitForSeconds (delay);
		SetFollowTarget (followTarget);
	}

	/// <summary>
	/// Takes the mode's offset at once.
	/// </summary>
	public void setFollowMode (FollowModes mode)
	{
		offset = targetOffset = modeOffsets [(int)mode];
	}

	/// <summary>
	/// Eases to the mode's offset.
	/// </summary>
	public void returnToFollowMode (FollowModes mode)
	{
		targetOffset = modeOffsets [(int)mode];
	}

	/// <summary>
	/// Back to the size the camera started with.
	/// </summary>
	public void SetBaseCameraSize ()
	{
		isZooming = false;
		camera.orthographicSize = baseSize;
	}

	public void ZoomCamera (float size, bool smooth)
	{
		zoomSize = size;
		isZooming = smooth;
		if (!smooth) {
			camera.orthographicSize = size;
		}
	}

	/// <summary>
	/// Sent as "Shake" with {seconds, x amplitude, y amplitude}; only when the player allows camera
	/// shake.
	/// </summary>
	public void Shake (float[] values)
	{
		if (GameManagerScript.Instance.settings.CameraShakeEnabled) {
			shakeTime = values [0];
			shakeAmount = new Vector2 (values [1], values [2]);
		}
	}
}
