/*
 * Makes a sprite act as a tutorial-scene button. Each frame it reads touch on touch-capable
 * devices and the left mouse button otherwise, and tests whether the collider found at the pointer
 * is this object's own. A hit is reported as a click, by object name, to the TutorialsSceneManager
 * on the main camera. While pressed, the button can swap to OnSprite and shrink; any frame without
 * a press restores the resting sprite and scale that Start captured.
 */
using UnityEngine;

public class ButtonClickTutorialScene : MonoBehaviour
{
    private float lastTouch;
    public Sprite OnSprite;
    private Sprite offSprite;
    private SpriteRenderer renderer_;
    private TutorialsSceneManager tutorialsSceneManager;
    private Vector2 startPosition;
    private bool onSpriteActive;
    private Vector3 initialScale;
    public bool scaleDown = true;
    void Start()
    {
        // The manager must sit on the camera tagged MainCamera, because OnClick uses it without a
        // check.
        tutorialsSceneManager = Camera.main.GetComponent<TutorialsSceneManager>();
        renderer_ = gameObject.GetComponent<SpriteRenderer>();
        // The sprite swap is enabled only when both a SpriteRenderer and an OnSprite exist;
        // without them, only scaling reacts to presses.
        if (renderer_ && OnSprite)
        {
            onSpriteActive = true;

            offSprite = renderer_.sprite;
        }
        initialScale = transform.localScale;
    }

    void Update()
    {
        if (Input.touchSupported)
        {
            // The click fires on the frame a single touch begins over the collider. Two or more
            // touches, or later frames of the same touch, bring back the resting look, so on touch
            // the pressed look lasts one frame.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);

                if (touch.phase == TouchPhase.Began)
                {
                    if (collider2D == Physics2D.OverlapPoint(touchPosition))
                    {
                        OnClick();
                        if (onSpriteActive)
                        {
                            renderer_.sprite = OnSprite;
                        }
                        if (scaleDown)
                        {
                            // Example: a starting scale of (2, 2, 1) becomes (1.8, 1.8, 0.9).
                            transform.localScale = initialScale * 0.9f;
                        }

                    }
                }
                else
                {
                    if (onSpriteActive)
                    {
                        renderer_.sprite = offSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }

                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale;

                }
            }
        }
        else
        {
            // The mouse shows the pressed look while held over the collider but clicks only on
            // release over it, so pressing here and releasing elsewhere does nothing.
            if (Input.GetMouseButton(0))
            {
                Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (collider2D == Physics2D.OverlapPoint(mousePosition))
                {
                    if (onSpriteActive)
                    {
                        renderer_.sprite = OnSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale * 0.9f;
                    }
                }
                else
                {
                    if (onSpriteActive)
                    {
                        renderer_.sprite = offSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (collider2D == Physics2D.OverlapPoint(mousePosition))
                {
                    // The pressed look stays on the release frame; the final else restores it on
                    // the next frame.
                    OnClick();
                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }

                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
            }
        }
    }

    void OnClick()
    {
        if (GameManagerScript.Instance)
        {
            // Analytics is logged only when a game manager exists, but ButtonClick runs either
            // way.
            GameManagerScript.Instance.googleAnalytics.LogEvent("Button", tutorialsSceneManager.name, gameObject.name, 1);
        }
        tutorialsSceneManager.ButtonClick(gameObject.name);
    }

}
