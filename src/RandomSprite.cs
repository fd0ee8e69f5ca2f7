/*
 * Picks a random sprite from Sprites each time the object is enabled, and sets it only when a
 * SpriteRenderer is attached.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] Sprites = new Sprite[3];
    private int spriteVersion;

    // Use this for initialization
    void OnEnable ()
    {
        LoadRandomSprite();
    }

    public void LoadRandomSprite () {
        spriteVersion = Random.Range(0, Sprites.Length);
        if (GetComponent<SpriteRenderer>()) {
            GetComponent<SpriteRenderer>().sprite = Sprites[spriteVersion];
        }
    }
}
