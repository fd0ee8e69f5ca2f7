/*
 * Runs the cave screen's dinosaur carousel and UI locks. At start it reads the selected dino index
 * and unlock flag from CaveManager; the arrow methods then cycle through the dinos array by
 * setting run states on each dino's PlatformerController2dCave. A static background status, set
 * through setBackgroundStatus, fires show or hide triggers on the Background animator and marks a
 * two-second zoom. CheckDinoTap switches a tap collider on after half a second, but only when no
 * GUICave panel is open and the current dino is idle. The lock/unlock pairs toggle a purchase
 * overlay and GUICave's lock, and the purchase pair also shows a loading icon.
 */
using UnityEngine;
using System.Collections;

public class CaveCameraScript : MonoBehaviour {

	public enum BackgroundStatus{
		NORMAL,
		CLOSE,
	}
	
	/// <summary>
	/// Static, so every instance and other scripts share one value; Start resets it to NORMAL on
	/// each scene load.
	/// </summary>
	public static BackgroundStatus currentStatus;
	private BoxCollider2D dinoTapCollider;
	
	public GUICave guiCave;
	private CaveManager caveManager;
	protected bool isRightDirection = true;
	public bool zooming = false;
	public bool lockUI = false;
	private bool newDinoUnlocked;
	private int actualDinoCounter=0;
	protected Animator backgroundAnimation;
	private GameObject purchaseLock;
	
	public GameObject actualHero;
	private GameObject oldHero;
	public GameObject[] dinos;

	/// <summary>
	/// Setting CLOSE plays "show" and sets zooming for two seconds; NORMAL plays "hide" and leaves
	/// zooming unchanged. Before Start assigns the animator, only the static status changes and
	/// zooming is not set.
	/// </summary>
	public BackgroundStatus setBackgroundStatus {
		get {
			return currentStatus;
		}
		set {
			currentStatus = value;
			
			if(currentStatus==BackgroundStatus.NORMAL){
				if(backgroundAnimation!=null){
					backgroundAnimation.SetTrigger("hide");	
				}				
			}else if(currentStatus==BackgroundStatus.CLOSE){
				if(backgroundAnimation!=null){
					backgroundAnimation.SetTrigger("show");
					zooming = true;
					StartCoroutine (setZoomState ());
				}
			}			
		}
	}

	void Start () {
		
		// The tap collider and purchase overlay start off. The overlay is the first child of the
		// object named PuchaseLockObject, so that object must exist and have at least one child.
		dinoTapCollider = GameObject.Find("DinoTapCollider").GetComponent<BoxCollider2D>();
		dinoTapCollider.enabled = false;
		purchaseLock = GameObject.Find ("PuchaseLockObject").transform.GetChild (0).gameObject;
		purchaseLock.SetActive(false);
		
		
		backgroundAnimation = GameObject.Find("Background").GetComponent<Animator>();
		currentStatus = BackgroundStatus.NORMAL;
		caveManager = FindObjectOfType(typeof(CaveManager)) as CaveManager;
		// dinos must hold an entry at CaveManager.currentDinoState, or the index lookup throws.
		actualDinoCounter = CaveManager.currentDinoState;
		newDinoUnlocked = CaveManager.newDinoUnlocked;
		
		actualHero = dinos[actualDinoCounter];

		for(int i = 0; i<dinos.Length;i++){
			dinos[i].GetComponent<PlatformerController2dCave>().enabled = true;
		}
		// A fresh unlock locks the UI and sets unlockDino on the current dino. CheckDinoTap clears
		// both the lock and CaveManager's flag once that dino is idle.
		if(newDinoUnlocked){
			lockUI = true;
			actualHero.GetComponent<PlatformerController2dCave>().unlockDino = true;
		}
		
		
	}

	/// <summary>
	/// The tap stays off while any of the four GUICave panel flags is set. Otherwise the collider
	/// is switched after 0.5 s: on for an idle dino, which also clears the UI lock and unlock flag,
	/// and off for a dino still moving.
	/// </summary>
	public void CheckDinoTap(){
		if(!guiCave.buttonAbilities && !guiCave.buttonCollection && !guiCave.buttonPowerups && !guiCave.buttonItems){
			if(actualHero.GetComponent<PlatformerController2dCave>().state == PlatformerController2dCave.RunStatus.IDLE ){
				StartCoroutine(colliderDelay(true));
				lockUI = false;
				CaveManager.setDinoUnlockedBoolToFalse();
			}else{
				StartCoroutine(colliderDelay(false));	
			}
		}else{
			dinoTapCollider.enabled = false;
		}
	}
	
	private IEnumerator setZoomState(){
		yield return new WaitForSeconds(2f);
		zooming = false;
	}	
	
	/// <summary>
	/// Several pending delays can overlap, and the last one to finish decides the collider state.
	/// </summary>
	private IEnumerator colliderDelay(bool enable){
		yield return new WaitForSeconds(0.5f);
		dinoTapCollider.enabled = enable;				
	}

	
	/// <summary>
	/// Ignored while the current dino's isActive is set, though CheckDinoTap still runs. The index
	/// wraps within 0 to 4, so 0 goes to 4. The old dino runs out to the left while the new one is
	/// placed at x = 15 and runs to the middle.
	/// </summary>
	public void LeftArrow(){
		if(!actualHero.GetComponent<PlatformerController2dCave>().isActive ){
			isRightDirection = false;
			oldHero = actualHero;
			actualDinoCounter --;
			if(actualDinoCounter<0){
				actualDinoCounter = 4;
			}
			isRightDirection = false;
			
				oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_LEFT;

				
			actualHero = dinos[actualDinoCounter];
			actualHero.SetActive(true);
			actualHero.transform.position = new Vector3(15f,1f,2f);
			actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_RIGHT_MID;
						
		}
		CheckDinoTap();		
	}	
	
	/// <summary>
	/// Mirror of LeftArrow: 4 wraps to 0, the old dino gets RUN_MID_RIGHT, and the new one starts
	/// at x = -15 with RUN_LEFT_MID.
	/// </summary>
	public void RightArrow(){
		if(!actualHero.GetComponent<PlatformerController2dCave>().isActive ){
			isRightDirection = true;
			oldHero = actualHero;
			actualDinoCounter ++;
			if(actualDinoCounter>4){
				actualDinoCounter = 0;
			}
			isRightDirection = false;
			
				oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_RIGHT;

			
			actualHero = dinos[actualDinoCounter];
			actualHero.SetActive(true);
			actualHero.transform.position = new Vector3(-15f,1f,2f);
			actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;
				
			
		}
		CheckDinoTap();		

	}
	
	public void actualDinoOutOfScreen(){
				actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.GO_OUT;

	}
	
	public void actualDinoComeBackToScreen(){
		
		// A dino at or right of x = 0 is reactivated and sent back with GO_IN. A dino left of
		// centre gets RUN_LEFT_MID instead, without a SetActive call.
		if(actualHero.transform.position.x >= 0){
			actualHero.SetActive(true);
			actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.GO_IN;

		}else{
			
			actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;
		}
		
	}
	
	public void dinoJump(){
		    // Applies an upward impulse of 20 to the current dino; it requires a Rigidbody2D on
		    // that object.
		    actualHero.GetComponent<Rigidbody2D>().AddForce(new Vector2 (0, 20),ForceMode2D.Impulse);	
	}
	
	public void dinoHit(){
		actualHero.GetComponent<Animator>().SetTrigger("Hit2");
	}

	/// <summary>
	/// Looks the object up by name on every call, so LoadingObject must exist and have at least one
	/// child.
	/// </summary>
	public static void enableLoadingIcon(){		
		GameObject loadingIcon = GameObject.Find("LoadingObject").gameObject.transform.GetChild(0).gameObject;
		loadingIcon.SetActive(true);
	}
	
	public static void disableLoadingIcon(){		
		GameObject loadingIcon = GameObject.Find("LoadingObject").gameObject.transform.GetChild(0).gameObject;
		loadingIcon.SetActive(false);
	}	
	
	public void unlockUIPurchase(){
		
		lockUI = false;
		guiCave.unlockUI();
		purchaseLock.SetActive (false);
		disableLoadingIcon();
	}
	
	/// <summary>
	/// sortingLayerOrder positions the overlay inside the UI sorting layer, so the caller decides
	/// what stays drawn above it. lockUIInfo does the same without the loading icon.
	/// </summary>
	public void lockUIPurchase(int sortingLayerOrder){
		lockUI = true;
		guiCave.lockUI();
		purchaseLock.SetActive(true);
		purchaseLock.GetComponent<Renderer>().sortingLayerName = "UI";
		purchaseLock.GetComponent<Renderer>().sortingOrder = sortingLayerOrder;
		enableLoadingIcon();
	}
	
	public void lockUIInfo(int sortingLayerOrder){
		lockUI = true;
		guiCave.lockUI();
		purchaseLock.SetActive(true);
		purchaseLock.GetComponent<Renderer>().sortingLayerName = "UI";
		purchaseLock.GetComponent<Renderer>().sortingOrder = sortingLayerOrder;
	}
	
	public void unlockUIInfo(){
		lockUI = false;
		guiCave.unlockUI();
		purchaseLock.SetActive (false);
	}
	
	
}
