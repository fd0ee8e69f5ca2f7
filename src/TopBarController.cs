using UnityEngine;

/// <summary>
/// The VS scene's top bar: it waits out of view above the screen, slides in when the fight starts
/// and out again when it ends. GameVSController sends it StartPos, Show and Hide.
/// </summary>
public class TopBarController : MonoBehaviour
{
	// The bar's place in view, as the scene sets it.
	private float shownY;

	public void StartPos()
	{
		shownY = transform.position.y;
		Vector3 pos = transform.position;
		pos.y = hiddenY();
		transform.position = pos;
	}

	public void Show()
	{
		iTween.MoveTo(gameObject, iTween.Hash("y", shownY, "time", 1f, "easetype", "easeOutQuad"));
	}

	public void Hide()
	{
		iTween.MoveTo(gameObject, iTween.Hash("y", hiddenY(), "time", 1f, "easetype", "easeOutQuad"));
	}

	// One screen height above its place, so the whole bar is out of view.
	private float hiddenY()
	{
		return shownY + 2f * Camera.main.orthographicSize;
	}
}
