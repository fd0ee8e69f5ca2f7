/*
 * Drives a tutorial button with a recharge bar. A child BackgroundLayer sprite is cropped in
 * height to currentValue/maxValue, and a child Symbol stays dimmed until the bar is full. Every
 * frame UpdateBar redraws the bar if the value changed, and while clickable is set, input over
 * this collider reports a click to the TutorialManagerScript. startRecharging empties the bar and
 * refills it through the Recharge coroutine.
 */
using UnityEngine;
using System.Collections;

public class TutorialButtonClick : MonoBehaviour
{
    private float lastTouch;
    public float maxValue = 100f;
    public float currentValue = 0f;
    public float defaultRechargeTime = 30f;
    public bool emptyOnstart = false;
    private float rechargeStep = 0.1f;
    private float pixelsToUnits;
    private float oldValue = -1.0f;
    private SpriteRenderer barRenderer;
    private SpriteRenderer symbolRenderer;
    private Sprite barSprite;
    private Texture2D barTexture;
    private TutorialManagerScript controller;
    private Vector2 startPosition;

	public bool clickable;
    private Vector3 initialScale;
    void Awake()
    {
        // Needs a TutorialManagerScript in the scene and children named BackgroundLayer and
        // Symbol, each with a SpriteRenderer.
        controller = (FindObjectOfType<TutorialManagerScript>()).GetComponent<TutorialManagerScript>();
        barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
        symbolRenderer = transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>();

        barSprite = barRenderer.sprite;
        barTexture = barSprite.texture;
        // Pixels per world unit of the bar sprite, reused so that crops keep the same size; a
        // 128-pixel-wide sprite that is 1.28 units wide gives 100.
        pixelsToUnits = barSprite.rect.width / barSprite.bounds.size.x;

        // Lowers the bar layer by the sprite's extent above its pivot, because the crops built in
        // UpdateBar pivot at their bottom centre.
        this.barRenderer.gameObject.transform.localPosition -= new Vector3(0, barSprite.bounds.max.y);
        initialScale = transform.localScale;
    }

    void OnEnable()
    {
        if (emptyOnstart)
            startRecharging(defaultRechargeTime);

        // Runs after any startRecharging call above has set currentValue to 0, so a button that is
        // empty on start is dimmed at once.
        if (currentValue != maxValue)
            symbolRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
        else
            symbolRenderer.color = Color.white;


    }

    void Update()
    {
        UpdateBar();

        if (clickable)
        {

            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (collider2D == Physics2D.OverlapPoint(touchPosition))
                        {
                            OnClick();
                            transform.localScale = initialScale * 0.9f;
                        }
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else
                {
                    transform.localScale = initialScale;
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (collider2D == Physics2D.OverlapPoint(mousePosition))
                    {
                        transform.localScale = initialScale * 0.9f;
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    
                    Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (collider2D == Physics2D.OverlapPoint(mousePosition))
                    {
                        OnClick();
                    }
                }
                else
                {
                    transform.localScale = initialScale;
                }
            }
        }
    }

    void UpdateBar()
    {
        // oldValue starts at -1, so the first frame always builds a sprite; after that, a new
        // sprite is made only when currentValue changes.
        if (this.oldValue != this.currentValue)
        {
            Rect barRect = this.barSprite.rect;

            this.oldValue = this.currentValue;

            float procentage = this.currentValue / this.maxValue;
            procentage = Mathf.Clamp(procentage, 0.0f, 1.0f);

            // The rect keeps its origin, so the crop is the lower part of the sprite. For example,
            // 25 of 100 gives 0.25, and a 200-pixel-high rect becomes 50 pixels high.
            barRect.height = barRect.height * procentage;

            Sprite croppedSprite = Sprite.Create(barTexture, barRect,
                new Vector2(0.5f, 0f), pixelsToUnits);

            // The previous cropped sprite is destroyed; the original bar sprite is kept.
            if (this.barRenderer.sprite != this.barSprite)
                Destroy(this.barRenderer.sprite);
            this.barRenderer.sprite = croppedSprite;
        }
    }

    void OnClick()
    {
        if (GameManagerScript.Instance)
        {
            GameManagerScript.Instance.googleAnalytics.LogEvent("Button", controller.name, gameObject.name, 1);
        }
        controller.slowMotionClick();
    }


    public void startRecharging(float timeToFull = 0.0f)
    {
        if (timeToFull == 0.0f)
            timeToFull = defaultRechargeTime;

        currentValue = 0;
        // Stops any Recharge still running, along with any other coroutine on this component, so
        // two refills never add to the same value.
        StopAllCoroutines();
        StartCoroutine(Recharge(timeToFull));
    }

    IEnumerator Recharge(float time)
    {
        yield return 0;
        symbolRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
        do
        {
            yield return new WaitForSeconds(rechargeStep);
            // Each step adds rechargeStep/time of maxValue; with time 30 and maxValue 100, that is
            // about 0.33 every 0.1 s. WaitForSeconds uses scaled time.
            currentValue += (rechargeStep / time) * maxValue;

        } while (currentValue <= maxValue);
        // The loop ends only after overshooting maxValue, so the value is snapped back before the
        // symbol turns fully white.
        currentValue = maxValue;
        symbolRenderer.color = Color.white;
    }
}
