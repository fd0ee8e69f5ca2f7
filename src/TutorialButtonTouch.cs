/*
 * Turns a sprite into a hold-to-crouch button driven by the shared Finger state. A press starting
 * over this collider calls crouchDino and shows onSprite, and lifting the finger ends the crouch
 * and restores the resting sprite.
 */
using UnityEngine;

public class TutorialButtonTouch : MonoBehaviour
{
    public Sprite onSprite;
    private Sprite offSprite;
    private SpriteRenderer spriteRenderer;
    public TutorialManagerScript tutorialScript;

    void Awake()
    {
        // offSprite is the sprite the renderer shows at Awake.
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer >();
        offSprite = spriteRenderer.sprite;
    }

    void Update()
    {

        Vector3 rp = Finger.realPosition;
        var vector2FingerPosition = new Vector2(rp.x, rp.y);
        // Reacts while the finger is over this collider; a crouch begun here also ends when the
        // finger is lifted elsewhere.
        if (collider2D == Physics2D.OverlapPoint(vector2FingerPosition))
        {
            switch (Finger.state)
            {

                case Finger.State.MOVED:
                    break;
                case Finger.State.BEGAN:
                    tutorialScript.crouchDino();
                    spriteRenderer.sprite = onSprite;
                    break;
                case Finger.State.STATIONARY:
                    break;
                case Finger.State.ENDED:
                    tutorialScript.endCrouch();
                    spriteRenderer.sprite = offSprite;
                    break;
                case Finger.State.NONE:
                    break;
            }

        }
        else if (Finger.state == Finger.State.ENDED && tutorialScript.dino.GetBool("Crouch"))
        {
            // Reached only while the dino's Crouch flag is set, so a lift away from the button
            // does nothing while the dino is standing.
            tutorialScript.endCrouch();
            spriteRenderer.sprite = offSprite;
        }
    }
}
