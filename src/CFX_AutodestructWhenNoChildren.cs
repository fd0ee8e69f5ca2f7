/*
 * Destroys its object on the first frame it has no children.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	void Update () {
		
		if(transform.childCount==0)
			GameObject.Destroy(gameObject);

	}
}
