/*
 * Runs a timed magnet that follows the hero for 6 + level seconds inside a trigger circle of
 * radius 10, added on first use. Each BoneCollect object entering the circle is moved toward the
 * hero at 12 units per second. The pull stops when the object leaves, deactivates or the time runs
 * out. When the timer ends the magnet deactivates itself, and OnDisable clears the hero state's
 * magnet flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetScript : MonoBehaviour
{
    public Transform Target {
        get {
            if (target == null)
            {
                // The hero's transform is looked up once and reused.
                target = FindObjectOfType<CharacterBehaviourScript>().transform;
            }
            return target;
        }
    }

    private CircleCollider2D collider2d;
	float forceRadius = 10;
	float forceMultiplier = 12;
	private Transform target;
	float timeLeft = 0;
	private Dictionary<Transform, IEnumerator> pulls = new Dictionary<Transform, IEnumerator>();

	private void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag.Equals("BoneCollect"))
        {
            // An object entering again replaces its old entry.
            pulls[other.transform] = Magnet(other.transform);
            StartCoroutine(pulls[other.transform]);
        }
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("BoneCollect"))
        {
            // Stops the pull started on enter for this piece.
            if (pulls.ContainsKey(other.transform))
                StopCoroutine(pulls[other.transform]);
        }
    }

	void OnEnable(){
		GameManagerScript.Instance.heroGameState.isMagnetActive = true;
	}

	void OnDisable()
	{
		timeLeft = 0;
		GameManagerScript.Instance.heroGameState.isMagnetActive = false;
	}

    IEnumerator Magnet(Transform piece)
    {
        // The do-while moves the object at least one frame before checking the timer.
        do {
            yield return 0;
            piece.position = Vector3.MoveTowards(piece.position, Target.position, forceMultiplier * Time.deltaTime);
        } while (piece.gameObject.activeInHierarchy&&timeLeft>0);
    }

	IEnumerator ZasysaczMiesa()
	{
		while(timeLeft>0)
		{
			timeLeft -= Time.deltaTime;

			yield return 0;

			// Re-centring on the hero each frame keeps the trigger circle around it.
			transform.position = Target.transform.position;
		}

		gameObject.SetActive(false);
	}

	public void StartWorking(int level)
	{ 
		gameObject.SetActive(true);
		
		if(!collider2d)
		{
			collider2d = gameObject.AddComponent<CircleCollider2D>();
		}
		
		collider2d.isTrigger = true;
		collider2d.radius = forceRadius;
		
		// Calling this again restarts the timer instead of adding to it; the pulls go on.
		StopCoroutine("ZasysaczMiesa");
		
		// Level 2 gives 8 seconds.
		timeLeft = 6 + level;
		StartCoroutine("ZasysaczMiesa");
	}
}
