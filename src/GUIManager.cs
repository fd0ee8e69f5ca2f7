/*
 * Sprite button that shows an icon for its state and, on the frame a touch begins over its own 2D
 * collider, uses reflection to call a public method named by MethodToCall on the first
 * MonoBehaviour of trigger. Assigning state redraws the icon at once. The DISABLE state blocks the
 * call, and an analytics Button event is logged before the call when a GameManagerScript instance
 * exists.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{	
	public enum BUTTON_STATE {NORMAL = 0, HOVER = 1, ENABLE = 2, DISABLE = 3, SELECTED = 4};
	
	[HideInInspector]
	public string			MethodToCall;
	public GameObject		trigger;
	public Sprite		defaultIcon;
	public Sprite		hoverIcon;
	public Sprite		enabledIcon;
	public Sprite		disableIcon;
	protected BUTTON_STATE	_state = BUTTON_STATE.NORMAL;
	
	public BUTTON_STATE state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			refresIcon();
		}
	}

	void Awake()
	{
		refresIcon();
	}
	
	public void refresIcon()
	{
		Sprite	sprite;
		
		// Updating the Icon State
		switch (_state)
		{
		case BUTTON_STATE.HOVER:
			sprite = hoverIcon;
			break;
		case BUTTON_STATE.ENABLE:
			sprite = enabledIcon;
			break;
		case BUTTON_STATE.DISABLE:
			sprite = disableIcon;
			break;
		case BUTTON_STATE.SELECTED:
			// SELECTED shows the same icon as DISABLE but, unlike DISABLE, does not block
			// callFunc.
			sprite = disableIcon;
			break;
		default:
			sprite = defaultIcon;
			break;
		}

		// A null sprite for the state leaves the current sprite in place; a SpriteRenderer is
		// added if the object has none.
		if(sprite != null)
		{
			if(GetComponent<SpriteRenderer>() == null){
				gameObject.AddComponent<SpriteRenderer>();	
			}
			(renderer as SpriteRenderer).sprite = sprite;
		}

	}
	
	void Update()
	{		
		if(Finger.state == Finger.State.BEGAN)
		{
			Vector3 touchPosition =	Finger.realPosition;
			
			Vector2 position = new Vector2(touchPosition.x, touchPosition.y);
			if( collider2D ==  Physics2D.OverlapPoint(position) )
				callFunc();

		}		
			
	}
	
	protected void callFunc()
	{
		if(_state != BUTTON_STATE.DISABLE)
		{
			if(GameManagerScript.Instance)
				GameManagerScript.Instance.googleAnalytics.LogEvent("Button",
			                                                    trigger.name,
			                                                    name ,
			                                                    1
			                                                   );
			
			// MethodToCall must name a public parameterless instance method on that component;
			// otherwise GetMethod returns null and Invoke throws.
			trigger.GetComponent<MonoBehaviour>().GetType().GetMethod(MethodToCall, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Invoke(trigger.GetComponent<MonoBehaviour>(), null);
		}
	}
}
