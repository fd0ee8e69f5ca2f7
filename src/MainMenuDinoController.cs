using UnityEngine;

/// <summary>
/// The dino of the main menu. show() brings it in and hide() sends it away, each through its
/// animator; none() puts it straight into the hidden state with no animation, for menus that open
/// without the start screen first.
/// </summary>
public class MainMenuDinoController : MonoBehaviour
{
	public void show ()
	{
		GetComponent<Animator> ().SetTrigger ("show");
	}

	public void hide ()
	{
		GetComponent<Animator> ().SetTrigger ("hide");
	}

	public void none ()
	{
		GetComponent<Animator> ().Play ("none");
	}
}
