using UnityEngine;
using System.Collections;
using DinoRunner;

/// <summary>
/// The slot machine scene, driven by ScreenTap: the first tap stops the draw, which spends one lot
/// on a random prize; once the prize has been shown the next tap leads back.
/// </summary>
public class SlotMachineController : MonoBehaviour
{
	// A spent lot restarts PointsManager's clock for the next free lot, unless it is running.
	public int lotTimerSeconds = 4 * 60 * 60;
	public float prizeShowTime = 2f;

	public void stopLottery()
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		if (hero.lotsCount > 0)
		{
			hero.decreaseLots();
			AwardKind prize = (AwardKind)Random.Range(0, 4);
			// The same prizes a rewarded ad gives.
			switch (prize)
			{
			case AwardKind.VS_Power:
				hero.AddSlotSuperAttack(1);
				break;
			case AwardKind.Extra_Life:
				hero.AddSlotExtraLife(1);
				break;
			case AwardKind.Indestructibility:
				hero.AddSlotIndestructibility(1);
				break;
			case AwardKind.Meat:
				hero.AddSlotMeats(1000);
				break;
			}
			PointsManager points = FindObjectOfType<PointsManager>();
			if (points.getSecondsLeft() <= 0)
				points.StartTimer(lotTimerSeconds);
			points.refreshLotsCount();
			GameManagerScript.Instance.SaveHero();

			GetComponentInChildren<lotteryController>().stopAt(prize);
			StartCoroutine(showPrize());
		}
		else
		{
			// No lot to play: the tap just leads back.
			GetComponent<ScreenTap>().endLottery();
		}
	}

	public void backToPrevScene()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		FindObjectOfType<ScreenFaderController>().goToNextScene(GameManagerScript.Instance.previouslyLoadedScene);
	}

	private IEnumerator showPrize()
	{
		yield return new WaitForSeconds(prizeShowTime);
		GetComponent<ScreenTap>().endLottery();
	}
}
