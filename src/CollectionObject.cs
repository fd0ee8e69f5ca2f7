/*
 * Represents one collection entry in the cave. Setting state rescales and recolors its sprite: dim
 * at normal size when LOCKED, opaque at scale 1.5 when UNLOCKED.
 * startNewCollectionUnlockedAnimation spawns a particle effect next to it and removes the effect
 * three seconds later.
 */
using UnityEngine;
using System.Collections;


public class CollectionObject : MonoBehaviour
{
    /// <summary>
    /// Create animation of plus one from collection unlocked 
    /// </summary>
    public void startNewCollectionUnlockedAnimation()
    {
        // The particle is parented to this object's parent and placed at this object's position.
        GameObject particle = (GameObject)Instantiate(Resources.Load("CaveScene/Collection/ParticleCollection"));
        particle.transform.parent = transform.parent;
        particle.transform.position = transform.position;
        // The coroutine runs on this object, so it stops early if this object is disabled or
        // destroyed first.
        StartCoroutine(destroyParticle(particle));
    }

    IEnumerator destroyParticle(GameObject particle)
    {
        yield return new WaitForSeconds(3);
        
        Destroy(particle);
    }


    public enum CollectionState {LOCKED, UNLOCKED};
    // Locked until CaveManager's Awake sets the saved state.
    public CollectionState currentState = CollectionState.LOCKED;


    /// <summary>
    /// Only the setter updates the visuals; writing currentState directly changes the state without
    /// them.
    /// </summary>
    public CollectionState state
    {
        set
        {
            currentState = value;
            if (currentState == CollectionState.LOCKED)
            {
                //locked
                gameObject.transform.localScale = new Vector2(1, 1);
                gameObject.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 0.6f);
            }
            else
            {
                //unlocked
                gameObject.transform.localScale = new Vector2(1.5f, 1.5f);
                gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
            }
        }
        get
        {
            return currentState;
        }
    }




}
