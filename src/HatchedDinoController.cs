/*
 * Reveals every child at once by enabling its sprite renderer and animator; each child must have
 * both components.
 */
using UnityEngine;

public class HatchedDinoController : MonoBehaviour {

    public void unhide() {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++) {
            transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(i).GetComponent<Animator>().enabled = true;
        }
	}

}
