/*
 * Shows a heart with its idle animation. Hiding either plays the break animation once per show or
 * deactivates the object.
 */
using UnityEngine;

public class HeartLifePoint : MonoBehaviour {

	private bool isActive = true;

	public void Show()
	{
		isActive = true;
		animation.Play("HearLifePointIdle");
	}

	public void Hide(bool animate=false)
	{
		if(animate)
		{
			if (isActive)
			{
				isActive = false;
				animation.Play("HearLifePointBreak");
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
