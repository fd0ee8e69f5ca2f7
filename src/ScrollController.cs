/*
 * Scrolls the list held in actualListOn when the user drags on this object's 2D collider, and
 * turns taps on a row's buyMeat, buyMoney or showInfo child into calls on that row's component.
 * Update reads the bounds of the first and last child every frame. A touch begin saves the start
 * point and time and shows a pressed buy button, and a move of 0.2 units marks a drag. On release,
 * a drag flings the list through MoveList, which hands over to bounce when an edge is exposed, and
 * a tap resolves the tapped button. The button objects found at touch begin are reused at release.
 */
using UnityEngine;
using System.Collections;

public class ScrollController : MonoBehaviour {
	Vector2 slideStartPosition;
	Vector2 slideEndedPosition;
	
	private bool canMove = true;

	public GameObject actualListOn;

	private GameObject buyMeat;
	private GameObject buyMoney;
	
	private GameObject infoButton;
	
	private SpriteRenderer lastPickedButton;
	
	private GUICave guiCave;
	void Awake(){
		// GUICave must exist when this wakes; its infoDialogOn flag is raised when a row's info
		// button is tapped.
		guiCave = GameObject.Find("GUICave").gameObject.GetComponent<GUICave>();
	}
	//***************************** when was touched ****************************
	Vector3 startPos;
	float startTime;
	float moveSpeed;
	
	float startY;
	float lastY;
	float lastX;
	
	bool moved;
	bool wasTouched;
	//***************************** bounding ******************************************
	Vector3 firstRowY;
	Vector3 lastRowY;
	int childCounts;
	
	void Update(){
		GameObject table = actualListOn;
		if(table != null){
			childCounts = table.transform.childCount;
			if(childCounts > 0){
				// Top of the first row and bottom of the last row, read every frame so MoveList
				// and bounce see the current place; a top below y 0 or a bottom above y 0 is an
				// exposed edge.
				firstRowY = table.transform.GetChild(0).renderer.bounds.max;
				lastRowY = table.transform.GetChild(childCounts-1).renderer.bounds.min;
				slideEndedPosition = Finger.realPosition;
				lastY = Finger.realPosition.y;
				lastX = Finger.realPosition.x;
				
				// check if touched collider of ScrollView
				if(collider2D == Physics2D.OverlapPoint(new Vector2(lastX,lastY))){
					// when start touch
					if(Finger.state == Finger.State.BEGAN){
						wasTouched = true;
						slideStartPosition = Finger.realPosition; 
						// Stops a running fling or bounce so the finger takes over the list.
						StopAllCoroutines();
						startY = Finger.realPosition.y;
						moved = false;
						canMove = true;
						//******************** when was touched ********************************
						startPos = Finger.realPosition;
						startTime = Time.time;
						
						// Starts at 1, so child 0 is never pressed or tapped, though it still
						// gives the top bound.
						for(int i=1;i < actualListOn.transform.childCount ;i++){
							Vector3 vectorMin = actualListOn.transform.GetChild(i).renderer.bounds.min;
							Vector3 vectorMax  = actualListOn.transform.GetChild(i).renderer.bounds.max;
							if(startPos.y >= vectorMin.y && startPos.y <= vectorMax.y ) {
								GameObject row = actualListOn.transform.GetChild(i).gameObject;
								
								// Each row from index 1 on needs children named buyMeat, buyMoney
								// and showInfo, or .gameObject throws; these three are kept for
								// the release check.
								buyMeat = row.transform.Find("buyMeat").gameObject;
								buyMoney = row.transform.Find("buyMoney").gameObject;
								
								infoButton = row.transform.Find("showInfo").gameObject;
								
								Vector3 vectorMinBuyMeat = buyMeat.renderer.bounds.min;
								Vector3 vectorMaxBuyMeat  = buyMeat.renderer.bounds.max;
										
								Vector3 vectorMinBuyMoney = buyMoney.renderer.bounds.min;
								Vector3 vectorMaxBuyMoney = buyMoney.renderer.bounds.max;
										
								// Point-in-box test against renderer bounds; a hit shows the
								// pressed sprite at 0.9 scale and is kept in lastPickedButton so
								// turnOffButton can undo it.
								if( startPos.y >= vectorMinBuyMeat.y && startPos.y <= vectorMaxBuyMeat.y && startPos.x >= vectorMinBuyMeat.x && startPos.x <= vectorMaxBuyMeat.x ) {
									buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer>();
									buyMeatRenderer.sprite = OnBuyMeatSprite;
									buyMeat.transform.localScale = new Vector3(0.9f, 0.9f);
									lastPickedButton = buyMeat.GetComponent<SpriteRenderer>();
								}else if( startPos.y >= vectorMinBuyMoney.y && startPos.y <= vectorMaxBuyMoney.y && startPos.x >= vectorMinBuyMoney.x && startPos.x <= vectorMaxBuyMoney.x ) {
									buyRenderer = buyMoney.GetComponent<SpriteRenderer>();
									buyRenderer.sprite = OnBuySprite;
									buyMoney.transform.localScale = new Vector3(0.9f, 0.9f);
									lastPickedButton = buyMoney.GetComponent<SpriteRenderer>();
								}
							}
						}
					}
					
					// when touch moved or stay stationary, after a begin on this collider
					if(wasTouched && (Finger.state ==Finger.State.MOVED || Finger.state ==Finger.State.STATIONARY)){
						slideEndedPosition = Finger.realPosition;
						lastY = Finger.realPosition.y;
						lastX = Finger.realPosition.x;
						float   deltaY = startPos.y - lastY;
						float   deltaX = startPos.x - lastX;
						// Moving 0.2 units or more on either axis marks the touch as a drag for
						// the rest of the gesture, so its release is not treated as a tap.
						if(Mathf.Abs(deltaY) >= 0.2f || Mathf.Abs(deltaX) >= 0.2f){
							moved = true;
							turnOffButton();
						}
						// if first slide is not visible do not move table
						if(firstRowY.y < 0 || lastRowY.y > 0){
							// canMove stays false until the next touch begins, so this gesture
							// ends without a fling, though MoveList can still start bounce.
							canMove = false;
						}
						// The list follows the finger only while its top is above y -8 and its
						// bottom below y 8, which limits how far an edge can be pulled.
						if(firstRowY.y > -8 && lastRowY.y < 8){
							// move table
							table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y+slideEndedPosition.y-slideStartPosition.y);
							slideStartPosition = Finger.realPosition;
						}
					}
					
					//************* when touch ended ****************  
					if(Finger.state == Finger.State.ENDED && wasTouched){
						StopAllCoroutines();
						Vector3 endPos = Finger.realPosition;
						float endTime = Time.time;
						float duration = Mathf.Abs(startTime - endTime);
						float distance = startPos.y - endPos.y;
						// Units per second, positive when the finger moved down; a start at y 2.0
						// and a release at 0.5 after 0.3 s gives 5.
						moveSpeed = distance/duration;
						
						if(moved)
							StartCoroutine(MoveList (canMove));
						else{  // if the list doesnt move
							for(int i=1;i < actualListOn.transform.childCount ;i++){
								Vector3 vectorMin = actualListOn.transform.GetChild(i).renderer.bounds.min;
								Vector3 vectorMax  = actualListOn.transform.GetChild(i).renderer.bounds.max;
								if(endPos.y >= vectorMin.y && endPos.y <= vectorMax.y ) {
									GameObject row = actualListOn.transform.GetChild(i).gameObject;
									// Boxes come from the buttons stored at touch begin, with the
									// info box widened by 0.7 on each side; info bounds from x 1.0
									// to 1.5 become 0.3 to 2.2.
									Vector3 vectorMinShowInfo = infoButton.renderer.bounds.min;
								  	Vector3 vectorMaxShowInfo = infoButton.renderer.bounds.max;
									
									Vector3 vectorMinBuyMeat = buyMeat.renderer.bounds.min;
									vectorMinShowInfo.y -= 0.7f;
									vectorMinShowInfo.x -= 0.7f;
									
									Vector3 vectorMaxBuyMeat = buyMeat.renderer.bounds.max;
									vectorMaxShowInfo.y += 0.7f;
									vectorMaxShowInfo.x += 0.7f;
									
									Vector3 vectorMinBuyMoney = buyMoney.renderer.bounds.min;
										
									Vector3 vectorMaxBuyMoney = buyMoney.renderer.bounds.max;
									
									bool isInfoPicked = false;
									bool isBuyingMeats = false;
									bool isBuyingMoney = false;
									// Buy for meat is tested first, then buy for money, then info,
									// so at most one action is picked.
									if(endPos.y >= vectorMinBuyMeat.y && endPos.y <= vectorMaxBuyMeat.y && endPos.x >= vectorMinBuyMeat.x && endPos.x <= vectorMaxBuyMeat.x ) {
										GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
										
										isBuyingMeats = true;
										buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer>();
										buyMeatRenderer.sprite = offBuyMeatSprite;
										buyMeat.transform.localScale = Vector3.one;
									}else if( endPos.y >= vectorMinBuyMoney.y && endPos.y <= vectorMaxBuyMoney.y && endPos.x >= vectorMinBuyMoney.x && endPos.x <= vectorMaxBuyMoney.x ) {
										GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
										
										isBuyingMoney = true;
										buyRenderer = buyMoney.GetComponent<SpriteRenderer>();
										buyRenderer.sprite = offBuySprite;
										buyMoney.transform.localScale = Vector3.one;
									}else if(endPos.y >= vectorMinShowInfo.y && endPos.y <= vectorMaxShowInfo.y && endPos.x >= vectorMinShowInfo.x && endPos.x <= vectorMaxShowInfo.x ) {
										GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
										
										isInfoPicked = true;
										guiCave.infoDialogOn = true;
									}
									// The container's name picks the row component, and showInfo
									// gets the row's child index, counted from 1; other names do
									// nothing.
									switch(actualListOn.name){
									case "ListContainerAbilities":
										RowScrollViewAbilities rsva = row.GetComponent<RowScrollViewAbilities>();
										if(isInfoPicked)
											rsva.showInfo(i);
										else if(isBuyingMeats)
											rsva.startBuyingForMeats();
										else if(isBuyingMoney)
											rsva.startBuyingForMoney();
										break;
									case "ListContainerPowerups":
										RowScrollViewPowerups rsvp = row.GetComponent<RowScrollViewPowerups>();
										if(isInfoPicked)
											rsvp.showInfo(i);
										else if(isBuyingMeats)
											rsvp.startBuyingForMeats();
										else if(isBuyingMoney)
											rsvp.startBuyingForMoney();
										break;
									case "ListContainerItems":
										RowScrollViewItems rsvi = row.GetComponent<RowScrollViewItems>();
										if(isInfoPicked)
											rsvi.showInfo(i);
										else if(isBuyingMeats)
											rsvi.startBuyingForMeats();
										else if(isBuyingMoney)
											rsvi.startBuyingForMoney();
										break;
									}
									break;
								}
							}
						}
						wasTouched = false; 
					}
					
				}else if(Finger.state == Finger.State.ENDED && actualListOn != null && wasTouched){
					// A release outside the collider after a touch that began inside flings the list
					// as a release inside does; MoveList springs it back only if an edge is exposed.
					moveSpeed = (startPos.y - Finger.realPosition.y)/Mathf.Abs(startTime - Time.time);
					StartCoroutine(MoveList (canMove)); wasTouched = false;
				}
			}
		}
	}
	private SpriteRenderer buyMeatRenderer;
	private SpriteRenderer buyRenderer;
	public Sprite OnBuySprite;
	public Sprite offBuySprite;
	public Sprite OnBuyMeatSprite;
	public Sprite offBuyMeatSprite;
	private void turnOffButton(){
		if(lastPickedButton != null){
			if(lastPickedButton.name.Equals("buyMeat")){
				lastPickedButton.sprite = offBuyMeatSprite;
				lastPickedButton.transform.localScale = Vector3.one;
			}else{
				lastPickedButton.sprite = offBuySprite;
				lastPickedButton.transform.localScale = Vector3.one;
			}
		}
	}
	IEnumerator MoveList(bool move){
		// Each frame moves the list by a fixed 1% of moveSpeed, not scaled by frame time, and
		// damps the speed by 0.99, or by 0.9 while an edge is exposed. A speed of 5 drops to 1 or
		// less after 161 free frames, but after 16 with an edge exposed.
		while(Mathf.Abs(moveSpeed) > 1 && move){
			float distance = moveSpeed * 0.01f;
			
			Vector3 curPosition = new Vector3(0.0f, 0.0f, 0.0f);
			
			if (distance != 0.0f) {
	    		curPosition = new Vector3 ( actualListOn.transform.position.x, 
									actualListOn.transform.position.y - distance,
	    							0.0f);
			}
			
			actualListOn.transform.position = curPosition;
            if (lastRowY.y > 0 || firstRowY.y < 0) {
                moveSpeed = moveSpeed * 0.9f;
            }
            else {
                moveSpeed = moveSpeed * 0.99f;
            }
			yield return 0;
		}
		// With move false the loop is skipped, so this check alone decides whether the list
		// springs back.
		if(firstRowY.y < 0 || lastRowY.y > 0){
			StartCoroutine(bounce());
		}
	}
	IEnumerator bounce(){
		yield return 0;
		float yVelocity = 0f;
		// Each step is a SmoothDamp of the list's y toward 0 with fresh velocity and a 0.08 s
		// smooth time; the coroutine restarts itself next frame while an edge stays exposed.
		float newPosition = Mathf.SmoothDamp(actualListOn.transform.position.y, 0, ref yVelocity, 0.08f); 
		actualListOn.transform.position = new Vector2(actualListOn.transform.position.x, newPosition);
		if(firstRowY.y < 0 || lastRowY.y > 0){
			StartCoroutine(bounce());
		}
	}
}
