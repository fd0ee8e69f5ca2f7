using UnityEngine;

/// <summary>
/// The VS power charges: the hero's super attack count, bought in the shop and the cave.
/// </summary>
public class VSPowerController : MonoBehaviour
{
	public bool IsLeftVSPower()
	{
		return GameManagerScript.Instance.heroGameState.superAttackCount > 0;
	}

	public void UseVSPower()
	{
		GameManagerScript.Instance.heroGameState.DecreaseSlotSuperAttack();
		GameManagerScript.Instance.SaveHero();
	}
}
