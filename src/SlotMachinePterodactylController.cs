using UnityEngine;
using DinoRunner;

/// <summary>
/// The pterodactyl sweeping over the slot machine; the player's tap stops it and it strikes.
/// </summary>
public class SlotMachinePterodactylController : MonoBehaviour
{
	public float flightRange = 1f;

	bool flying = true;
	Vector3 startPosition;

	void Start()
	{
		startPosition = transform.position;
	}

	void Update()
	{
		if (flying)
			transform.position = startPosition + Vector3.right * (Mathf.Sin(Time.time) * flightRange);
	}

	public void stopAndAttack()
	{
		flying = false;
		GetComponent<Animator>().SetTrigger("Attack");
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.PteroStart);
	}
}
