using UnityEngine;

public class HatchedDinoController : MonoBehaviour {

    /// <summary>
    /// Every child must have both a SpriteRenderer and an Animator, or this throws.
    /// </summary>
    public void unhide() {
        GameObject go = gameObject;
        int childCount = go.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            go.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            go.transform.GetChild(i).GetComponent<Animator>().enabled = true;
        }
	}

}
