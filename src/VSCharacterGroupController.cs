using UnityEngine;
using System.Collections;
using DinoRunner;

/// <summary>
/// A pack of enemy dinos fighting as one VS enemy: every member with an Animator below this
/// object acts, one after another, and the pack hands the fight back to GameVSController once,
/// when the last member is done.
/// </summary>
public class VSCharacterGroupController : MonoBehaviour, IVSCharacter
{
	public float attackTime = 1f;
	public float deathTime = 1.5f;
	// Delay between two members starting the same action.
	public float memberDelay = 0.2f;

	private Animator[] members;
	private GameVSController gameVSController;

	void Awake()
	{
		members = GetComponentsInChildren<Animator>();
		gameVSController = FindObjectOfType<GameVSController>();
	}

	private IEnumerator PlayMembers(string trigger, float actionTime)
	{
		foreach (Animator member in members)
		{
			member.SetTrigger(trigger);
			yield return new WaitForSeconds(memberDelay);
		}
		yield return new WaitForSeconds(actionTime);
	}

	public void PrepareToFight()
	{
		foreach (Animator member in members)
		{
			member.SetTrigger("PrepareToFight");
		}
	}

	public void Attack(bool isCritic, bool isFirstAttack)
	{
		string trigger = "Attack";
		if (gameVSController.GetIsMissHit())
		{
			trigger = "MissAttack";
		}
		else if (isCritic)
		{
			trigger = "CriticAttack";
		}
		StartCoroutine(AttackEnd(trigger, isFirstAttack));
	}

	private IEnumerator AttackEnd(string trigger, bool isFirstAttack)
	{
		yield return StartCoroutine(PlayMembers(trigger, attackTime));
		// The pack is always the enemy, so its opening strike is answered by the hero.
		if (isFirstAttack)
		{
			gameVSController.SecondAttack(false);
		}
		else
		{
			gameVSController.NextRound();
		}
	}

	public void Death()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.vsDinoDead);
		StartCoroutine(DeathEnd());
	}

	private IEnumerator DeathEnd()
	{
		yield return StartCoroutine(PlayMembers("Death", deathTime));
		gameVSController.ShowEndScreen(true);
	}

	public void SetAnimationSpeed(float speed)
	{
		foreach (Animator member in members)
		{
			member.speed = speed;
		}
	}
}
