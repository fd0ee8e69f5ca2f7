using UnityEngine;

/// <summary>
/// The slot machine's reel: one child picture per AwardKind, in the enum's order. While the hero
/// holds a lot the pictures turn over; SlotMachineController stops the reel on the prize drawn.
/// </summary>
public class lotteryController : MonoBehaviour
{
	public float switchTime = 0.1f;

	bool spinning;
	float timer;
	int shown;

	void Start()
	{
		spinning = GameManagerScript.Instance.heroGameState.lotsCount > 0;
		show(0);
	}

	void Update()
	{
		if (spinning)
		{
			timer += Time.deltaTime;
			if (timer >= switchTime)
			{
				timer = 0f;
				show((shown + 1) % transform.childCount);
			}
		}
	}

	public void stopAt(AwardKind prize)
	{
		spinning = false;
		show((int)prize);
	}

	private void show(int index)
	{
		shown = index;
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == index);
	}
}
