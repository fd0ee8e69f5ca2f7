using UnityEngine;
using System.Collections;
using DinoRunner;

/// <summary>
/// One VS fighter. Plays its animator states and, when an animation has run its length, hands the
/// fight back to GameVSController: the opening strike lets the other side answer, the answer ends
/// the round, a death opens the end screen and the VS power attack wins the fight.
/// </summary>
public class VSCharacterController : MonoBehaviour, IVSCharacter
{
	public float attackTime = 1f;
	public float deathTime = 1.5f;
	public float vsPowerAttackTime = 2f;

	private Animator animator;
	private GameVSController gameVSController;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		gameVSController = FindObjectOfType<GameVSController>();
	}

	private bool IsHero()
	{
		return gameVSController.GetHeroController() == this;
	}

	public void PrepareToFight()
	{
		animator.SetTrigger("PrepareToFight");
	}

	public void Attack(bool isCritic, bool isFirstAttack)
	{
		// A missed strike still swings, so the miss is checked before the critical.
		if (gameVSController.GetIsMissHit())
		{
			animator.SetTrigger("MissAttack");
		}
		else if (isCritic)
		{
			animator.SetTrigger("CriticAttack");
		}
		else
		{
			animator.SetTrigger("Attack");
		}
		StartCoroutine(AttackEnd(isFirstAttack));
	}

	private IEnumerator AttackEnd(bool isFirstAttack)
	{
		yield return new WaitForSeconds(attackTime);
		if (isFirstAttack)
		{
			gameVSController.SecondAttack(IsHero());
		}
		else
		{
			gameVSController.NextRound();
		}
	}

	public void VSPowerAttack()
	{
		animator.SetTrigger("VSPowerAttack");
		StartCoroutine(VSPowerAttackEnd());
	}

	private IEnumerator VSPowerAttackEnd()
	{
		yield return new WaitForSeconds(vsPowerAttackTime);
		gameVSController.VSPowerAttack();
	}

	public void Death()
	{
		animator.SetTrigger("Death");
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.vsDinoDead);
		StartCoroutine(DeathEnd());
	}

	private IEnumerator DeathEnd()
	{
		yield return new WaitForSeconds(deathTime);
		// The hero's death loses the fight, the enemy's wins it.
		gameVSController.ShowEndScreen(!IsHero());
	}

	public void SetAnimationSpeed(float speed)
	{
		animator.speed = speed;
	}
}
