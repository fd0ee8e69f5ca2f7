/*
 * Vertical list scrolled by a single finger. Items are stacked downward from zeroPosition and
 * parented to this object, and a BoxCollider2D sized to their total height defines where touches
 * scroll the list. While the finger is over the collider, the list follows the finger's vertical
 * motion frame by frame. When the finger is elsewhere, the list eases back to the top rest
 * position or to the bottom limit in ended. Removing an item can start a deferred rebuild that
 * re-lays out the remaining items and reports loading through loadAction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIScrollView<T> : MonoBehaviour {

	/// <summary>
	/// Raised with true when a removal starts and with false once the rebuild finishes. When
	/// nothing is subscribed, removals skip the rebuild entirely.
	/// </summary>
	public event System.Action<bool> loadAction;


    public float listUpLimit = 1.33f;
    public float MaximumScrollSpeed = 8f;
    public float smoothTime = 1.2f;
    /// <summary>
    /// Bottom scroll limit in local y, set by createScrollCollider. It stays -1 until the collider
    /// is first built.
    /// </summary>
    private float ended = -1;

    
    private List<GameObject> _items = new List<GameObject> ();

    public List<GameObject> items {
        get{ return _items; }
    }
    public Vector2 startPosition {
        get{ return _startPosition; }
    }
    public Vector2 endPosition {
        get{ return _endPosition; }
    }

    /// <summary>
    /// While moveList is set, shifts the list by the last finger delta once per frame and then
    /// restarts itself.
    /// </summary>
    private IEnumerator moveListCor(){
        yield return new WaitForSeconds(0.0f);
        if(moveList==true){
            transform.position = new Vector2(transform.position.x,transform.position.y+ _endPosition.y - _startPosition.y);
            StartCoroutine(moveListCor());;
        }
    }
    //Ruch listy w zależności od kierunku i prędkości przesunięcia
    protected void Update(){
        Vector3 touchPosition = Finger.realPosition;
        Vector2 fingerPoint = new Vector2(touchPosition.x, touchPosition.y);

        // Compares the collider under the finger with this object's own collider, so only touches
        // inside this list scroll it.
        if(collider2D == Physics2D.OverlapPoint(fingerPoint)){
            if(Finger.state == Finger.State.BEGAN){
                speedScroll = 0.0f;
                
                _timeDifference = 0.0f;
                _startPosition  = Finger.realPosition;
                startFingerPosition = _startPosition.y;
                
                _startTime      = Time.time;
                
                // Stopping all coroutines lets a new touch halt any momentum movement.
                StopAllCoroutines();
                
            }
            
            if(Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY){
                _endPosition        = Finger.realPosition;
                
                transform.position = new Vector2(transform.position.x,transform.position.y+ _endPosition.y - _startPosition.y);    // gdy gracz idzie w górę
                scrollSpeed = _endPosition.y - _startPosition.y;
                
                // Resetting the start point to the current position keeps each frame's delta
                // incremental. For example, a finger moving from y 1.0 to 1.3 moves the list 0.3
                // once, not again on the next frame.
                _startPosition      = Finger.realPosition;
                endFingerPosition = _endPosition.y;
                
                
            }
            if(Finger.state == Finger.State.CANCELED || Finger.state == Finger.State.ENDED || Input.touchCount < 1) {
                _endTime            = Time.time;
                
                _timeDifference     = _endTime - _startTime;
                _positionDifference = getPositionDifference(startFingerPosition,endFingerPosition);
                
                
                // A release counts as a flick only when isMove passes, and only then is moveList
                // set.
                if( (isMove(startFingerPosition, endFingerPosition, _startTime, _endTime)==true)){
                    moveList = true;
                }
            }
        }
        else{
            // At or below the top rest position (within 0.01), the list eases up toward
            // zeroPosition.y using SmoothDamp over smoothTime.
            if (transform.localPosition.y - zeroPosition.y <= 0.01) {
                // do góry
                float floatY =  Mathf.SmoothDamp(transform.localPosition.y , zeroPosition.y, ref yVelocity, smoothTime);
                transform.localPosition = new Vector3(transform.localPosition.x, floatY, transform.localPosition.z);
                return;
            } else {
                if (gameObject.GetComponent("BoxCollider2D")) {
                    // When the list sits 0.01 or more above the bottom limit, it eases back down
                    // toward ended.
                    if (transform.localPosition.y - ended >= 0.01f) {
                        //na dół
                        float floatY =  Mathf.SmoothDamp(transform.localPosition.y , ended, ref yVelocity, smoothTime);
                        transform.localPosition = new Vector3(transform.localPosition.x, floatY, transform.localPosition.z);
                        return;
                    }
                    
                }
            }
            
        }
    }

    /// <summary>
    /// Lays the remaining items out again from zeroPosition using the same spacing rule as
    /// addItemToList, then resizes the collider and reports that loading has finished. It is
    /// reached only from waitForDestroy, which is started only when loadAction is set, so the
    /// Invoke has a listener.
    /// </summary>
    private void rebuildList() {

        Vector2 prevPosition = new Vector2 (zeroPosition.x, zeroPosition.y);
        lastItemBounds = new Vector2 (0, 0);

        Debug.Log ("liczba: " + _items.Count);
        boxColliderHeight = 0;
        int i = 0;
        foreach(GameObject item in _items) {
            if(i>0) {
                GameObject previousItem = _items [i - 1];
                // Each item's centre is the previous centre minus half of each item's height. For
                // example, a previous item at 0 with height 2, this item with height 1 and
                // margin.y 0.2 give -1.5, then -1.7 after the margin.
                float y = previousItem.transform.localPosition.y - lastItemBounds.y * 1f / 2 - item.renderer.bounds.size.y * 1f / 2;
                Debug.Log ("y:" + y);
                prevPosition = new Vector2 (zeroPosition.x + margin.x, y - margin.y);
            }
            lastItemBounds = item.renderer.bounds.size;
            boxColliderHeight += lastItemBounds.y + margin.y;
            boxColliderOffset += margin.y;
            listLenght += lastItemBounds.y;
            item.gameObject.transform.parent = this.gameObject.transform;
            item.transform.localPosition = prevPosition;
            i++;
        }
        createScrollCollider ();
        loadAction.Invoke(false);
    }
    public void removeItemFromList(GameObject item){
        if (loadAction == null) {
			_items.Remove(item);
			Destroy(item);
			Debug.LogWarning("Brak loadAction");

		} else {
			loadAction.Invoke (true);
			this._items.Remove (item);
			Destroy (item);
			// Destroy takes effect later, so the rebuild waits until the object reads as null.
			StartCoroutine (waitForDestroy(item));
		}
	}
	private IEnumerator waitForDestroy(GameObject item){

		// Checks every 2 seconds and starts itself again until the destroyed item compares equal
		// to null.
		yield return new WaitForSeconds (2);
		if (item != null) {

			StartCoroutine (waitForDestroy(item));
		} else {
            rebuildList();
		}
	}
    /// <summary>
    /// Places the item below the last child of this object, using lastItemBounds for the previous
    /// item's height. The first item sits exactly at zeroPosition without margin, and every item
    /// needs a renderer.
    /// </summary>
    public void addItemToList(GameObject item){
        Vector2 prevPosition = new Vector2 (zeroPosition.x, zeroPosition.y);
        
        
        if (this.gameObject.transform.childCount > 0) {
            Transform lastItem =this.gameObject.transform.GetChild(this.gameObject.transform.childCount-1);
             float y = lastItem.localPosition.y - lastItemBounds.y*1f/2 - item.renderer.bounds.size.y*1f/2;
            prevPosition = new Vector2(zeroPosition.x + margin.x, y - margin.y );

        }

        lastItemBounds = item.renderer.bounds.size;
        boxColliderHeight += lastItemBounds.y + margin.y;
        boxColliderOffset += margin.y;
        listLenght += lastItemBounds.y;
        item.gameObject.transform.parent = this.gameObject.transform;
        item.transform.localPosition = prevPosition;
        _items.Add (item);
    }
    /// <summary>
    /// Adds the BoxCollider2D on the first call; a rebuild resizes that same collider.
    /// </summary>
    protected void createScrollCollider(){
        
        
        float boxHeght = boxColliderHeight;
        if (gameObject.GetComponent<BoxCollider2D> () == null)
            gameObject.AddComponent<BoxCollider2D> ();
        // The width is fixed at 8, and the centre is offset so the top edge sits 2 units above the
        // pivot. For example, a height of 10 gives a centre y of -3, spanning from 2 down to -8.
        gameObject.GetComponent<BoxCollider2D> ().size = new Vector2( 8, boxHeght );
        gameObject.GetComponent<BoxCollider2D> ().center = new Vector2( 0, -boxHeght/2+2);
        // The bottom limit is the list height minus the camera's orthographic half-height. For
        // example, a height of 12 with size 5 gives 7.
        ended = boxHeght - Camera.main.orthographicSize;
    }

    //isMove - jest to wiadomość, że przesuwalna lista powinna poruszac sie do przodu w momencie puszczenia palca
    bool isMove(float startPosition,float endPosition, float startTime, float endTime){
        float positionDifference;
        positionDifference  = getPositionDifference(startPosition,endPosition);
        // Speed in units per second across the whole touch. For example, 0.5 over 0.1 s gives 5
        // and counts as a flick, while 0.5 over 0.2 s gives 2.5 and does not.
        float positionDifferenceBySec = positionDifference/(endTime-startTime);
        if ( getPositionDifference(startPosition,endPosition) > 0.3f 
            && positionDifferenceBySec > 4f) 
        {
            return true;
        } else {
            return false;
        }
        
    }
    /// <summary>
    /// All three branches reduce to the absolute difference of the two values. For example, -1 to 2
    /// gives 3, and 2 to 0.5 gives 1.5.
    /// </summary>
    float getPositionDifference(float startPosition, float endPosition){
        float a, b;
        if(startPosition < 0 && endPosition > 0){                       // start dół end góra
            a = startPosition;
            b = endPosition*-1;
            return Math.Abs(a+b);
        }
        else if (startPosition > 0 && endPosition < 0){                 // start góra end dół
            b = endPosition;
            a = startPosition*-1;
            return Math.Abs(a+b);
        }else{                                                          // start i end są tej samej strony
            a = startPosition;
            b = endPosition;
            return Math.Abs(a-b);
        }
        
    }


    /// <summary>
    /// Local position of the first item, and also the list's top rest position.
    /// </summary>
    public Vector2 zeroPosition;
    /// <summary>
    /// Spacing between items: x shifts every item after the first, and y adds to each gap and to
    /// the collider height.
    /// </summary>
    public Vector2 margin;
    
    
    
    
    private Vector2 _startPosition;
    private Vector2 _endPosition;
    private Vector2 lastItemBounds;
    
    private float listLenght;
    
    private float scrollSpeed;
    
    private float boxColliderHeight;
    private float boxColliderOffset;
    
    
    private float _startTime;
    private float _endTime;
    private float _timeDifference;
    
    
    private float startFingerPosition;
    private float endFingerPosition;
    private float _positionDifference;
    private float _lastMovePosition;
    private bool moveList;
    private float speedScroll;
    
    bool moveUp;
    bool moveDown;
    
    /// <summary>
    /// SmoothDamp velocity state, shared by the top and bottom easing.
    /// </summary>
    private float yVelocity = 0.0f;
}
