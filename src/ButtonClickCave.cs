/*
 * Turns a sprite into a tappable button for the cave screen. Each frame it hit-tests the touch or
 * mouse position against its own 2D collider and shows a pressed look, either a swapped sprite or
 * a 90% scale or both. It reports clicks to the scene's GUICave.
 */
using UnityEngine;

public class ButtonClickCave : MonoBehaviour
{
	
	private float lastTouch=0;
	public Sprite OnSprite;
	private Sprite offSprite;
	private SpriteRenderer renderer_;
	private GUICave guiCave;
	Vector2 startPosition;
	bool onSpriteActive = false;
	Vector3 initialScale;
	public bool scaleDown = true;
	
	void Start ()
	{
		// Needs a scene object named GUICave that carries a GUICave component; otherwise Find
		// returns null and the chained GetComponent throws.
		guiCave = GameObject.Find ("GUICave").GetComponent<GUICave> ();
		
		renderer_ = GetComponent<SpriteRenderer> ();
		
		// Sprite swapping is turned on only when both a renderer and an OnSprite exist; the
		// renderer's starting sprite becomes the released look.
		if (renderer_ && OnSprite) {
			onSpriteActive = true;
			offSprite = renderer_.sprite;
		}
		
		// Captured once so the pressed scale is always relative to the original and never
		// compounds: (1,1,1) becomes (0.9,0.9,0.9) while pressed and returns to exactly (1,1,1).
		initialScale = transform.localScale;
		
	}
	
	void Update ()
	{
		if (Input.touchSupported) {
			// Only exactly one touch counts; with two or more fingers the outer else runs and the
			// button resets.
			if (Input.touchCount > 0 && Input.touchCount < 2) {
				Touch touch = Input.GetTouch (0);
				Vector2 worldPoint = Camera.main.ScreenToWorldPoint (touch.position);
				
				// With touch, the click fires at touch start; every later phase of that touch
				// restores the released look.
				if (touch.phase == TouchPhase.Began) {
					// OverlapPoint returns a single collider, so the point must hit this object's
					// collider and that collider must be the one returned.
					if (collider2D == Physics2D.OverlapPoint (worldPoint)) {
						OnClick ();
						
						if (onSpriteActive) {
							renderer_.sprite = OnSprite;
						}
						if (scaleDown) {
							transform.localScale = initialScale * 0.9f;
						}
					}
				} else {
					if (onSpriteActive) {
						renderer_.sprite = offSprite;
					}
					if (scaleDown) {
						transform.localScale = initialScale;
					}
					
				}
			} else {
				if (onSpriteActive) {
					renderer_.sprite = offSprite;
				}
				if (scaleDown) {
					transform.localScale = initialScale;
				}
				
			}
		} else {
			// With a mouse the button looks pressed only while held over it, and the click fires
			// on release. In the release frame GetMouseButton is already false, so the release
			// branch runs and the visuals reset on the next frame.
			if (Input.GetMouseButton (0)) {
				var worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				
				
				if (collider2D == Physics2D.OverlapPoint (worldPoint)) {
					if (onSpriteActive) {
						renderer_.sprite = OnSprite;
					}
					if (scaleDown) {
						transform.localScale = initialScale * 0.9f;
					}
				} else {
					if (onSpriteActive) {
						renderer_.sprite = offSprite;
					}
					if (scaleDown) {
						transform.localScale = initialScale;
					}
				}
				
				
			} else if (Input.GetMouseButtonUp (0)) {
				var worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				
				
				if (collider2D == Physics2D.OverlapPoint (worldPoint)) {
					OnClick ();
				}
				
			} else {
				if (onSpriteActive) {
					renderer_.sprite = offSprite;
				}
				if (scaleDown) {
					transform.localScale = initialScale;
				}
			}
		}
	}
	
	void OnClick ()
	{
		// Analytics is skipped when no GameManagerScript instance exists, but the GUICave callback
		// still runs.
		if (GameManagerScript.Instance) {
			GameManagerScript.Instance.googleAnalytics.LogEvent ("Button", guiCave.name, gameObject.name, 1);
		}
		guiCave.ButtonClick (gameObject);
	}
	
}
