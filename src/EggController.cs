/*
 * Drives an egg object through its two children: unhide reveals child 0, hide cracks it with a
 * sound and fades it out while starting child 1's animator, showCrack reveals child 1, and
 * showShake spawns the line-shake prefab.
 */
using UnityEngine;

public class EggController : MonoBehaviour
{

    public AudioClip soundCrack;

    public GameObject lineShakePrefab;

	public void unhide()
	{
	    transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
	    transform.GetChild(0).GetComponent<Animator>().enabled = true;
	}

	public void hide()
    {
        audio.PlayOneShot(soundCrack);
        transform.GetChild(0).GetComponent<Animator>().Play("FadeOut");
	    transform.GetChild(1).GetComponent<Animator>().enabled = true;
	}

    public void showCrack()
    {
        audio.PlayOneShot(soundCrack);
        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
    }

    public void showShake()
    {
        Instantiate(lineShakePrefab);
    }

}
