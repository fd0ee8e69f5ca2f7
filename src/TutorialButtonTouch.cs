using UnityEngine;

/// <summary>
/// Tutorial crouch button that reads the shared Finger state, not Input directly.
/// </summary>
public class TutorialButtonTouch : MonoBehaviour
{
    public Sprite onSprite;
    private Sprite offSprite;
    private SpriteRenderer spriteRenderer;
    public TutorialManagerScript tutorialScript;

    void Awake()
    {
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer >();
        offSprite = spriteRenderer.sprite;
    }

    void Update()
    {

        Vector3 rp = Finger.realPosition;
        var vector2FingerPosition = new Vector2(rp.x, rp.y);
        // Only reacts while the finger is over this collider; lifting the finger elsewhere skips
        // endCrouch and keeps the on sprite.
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
    }
}
