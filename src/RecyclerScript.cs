/*
 * Recycles a pooled object through coroutines that OnEnable starts according to recycleType. One
 * recycles after RecycleTime seconds. The other polls until the object is left of the camera or
 * too far from it vertically, and then recycles. TimeOrDistance runs both.
 * PlatformColliderRecycler swaps in a poll with a wider margin and flags the BoxCollider2D for
 * removal on disable.
 */
using System.Collections;
using UnityEngine;
using DinoRunner;
public class RecyclerScript : MonoBehaviour
{
    bool destroyCollider = false;
    private Transform cameraTransform;
    public float RecycleTime = 5f;
    public RecycleType recycleType = RecycleType.Distance;

    public enum RecycleType
    {
        Time_,
        Distance,
        TimeOrDistance,
    };

    void OnEnable()
    {
        cameraTransform = Camera.main.transform;
        switch (recycleType)
        {
            case RecycleType.Time_:
                StartCoroutine(RecycleByTime());
                break;
            case RecycleType.Distance:
                StartCoroutine(CheckIfOutside());
                break;
            case RecycleType.TimeOrDistance:
                StartCoroutine(CheckIfOutside());
                StartCoroutine(RecycleByTime());
                break;
            default:
                break;
        }
    }
    void OnDisable()
    {
        // The collider is removed only after PlatformColliderRecycler set the flag, and clearing
        // the flag means later disables leave any collider in place.
        if (destroyCollider && GetComponent<BoxCollider2D>())
        {
            Destroy(GetComponent<BoxCollider2D>());
            destroyCollider = false;
        }
    }

    IEnumerator RecycleByTime()
    {
        yield return new WaitForSeconds(RecycleTime);
        if (gameObject.activeInHierarchy)
        {
            gameObject.Recycle();
        }
    }
    IEnumerator CheckIfOutside(float distance = 0)
    {
        yield return new WaitForSeconds(2f);
        // The loop keeps waiting while the object's x is greater than camera x minus
        // DestroyBoundaryX minus distance and it is within MaxY vertically. For example, with
        // camera x 10 and distance 3, it waits while x > 7 − DestroyBoundaryX.
        while (cameraTransform.position.x - Constants.DestroyBoundaryX - distance < transform.position.x &&
            Mathf.Abs(cameraTransform.position.y - transform.position.y) < Constants.MaxY)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (gameObject.activeInHierarchy)
        {
            gameObject.Recycle();
        }
    }
    public void PlatformColliderRecycler(float distance)
    {
        // Stopping all coroutines also cancels the timer, so from here only the distance check
        // recycles the object.
        StopAllCoroutines();
        StartCoroutine(CheckIfOutside(distance));
        destroyCollider = true;
    }
}
