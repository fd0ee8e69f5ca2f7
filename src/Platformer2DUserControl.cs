/*
 * Turns player input into one call per frame to the character's Move, passing a speed factor and
 * crouch, jump, attack and down flags that are cleared at the start of every Update. On touch
 * devices the controls mode from the settings decides how screen positions map to actions;
 * otherwise keyboard keys are read. Which actions are allowed depends on the spawner's button
 * mode, read one frame after enabling. The touch handlers also light the on-screen button they
 * hit, using the buttons array in the order jump, down, slow, attack.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

[RequireComponent(typeof (PlatformerCharacter2D))]
public class Platformer2DUserControl : MonoBehaviour
{
    /// <summary>
    /// Cleared by TurnOff; while false, Update still calls Move every frame, but with every flag
    /// false and speed 1.
    /// </summary>
    private bool userControl = true;
    /// <summary>
    /// Filled from the controller's ControlButtons children; indices 0 to 3 are lit for jump, down,
    /// slow and attack, so the array needs four entries once a touch reaches the attack column.
    /// </summary>
    public ButtonRunnerTouchEffect[] buttons { get; private set;}
    private PlatformerCharacter2D character;
    private bool jump;
    private bool attack;
    private bool crouch;
    private bool down;
    private bool slow;
    private float screenWidth;
    private float screenHeight;
    private float moveSpeed;
    private float touchDuration;
    private float doubleTapTimeX = 0;
    private SpawnerManager.activeButtonsModes buttonMode;
    /// <summary>
    /// Width in pixels of one touch column, derived from screen height; jump and down use columns
    /// at the left edge, attack and slow columns at the right edge.
    /// </summary>
    private float clickablebuttonWidthPixels;

    private void Awake()
    {
        character = GetComponent<PlatformerCharacter2D>();
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        buttons = GameObject.FindObjectOfType<RunnerGameController>().ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
        clickablebuttonWidthPixels = Constants.GameButtonClickableHeight * screenHeight; //clickable area of buttons. We just need this once
    }

    private void OnEnable()
    {
        StartCoroutine(SetButonMode());
    }

    private IEnumerator SetButonMode()
    {
        // Waiting one frame means the mode is read after this frame's Awake and OnEnable calls;
        // until then buttonMode keeps its previous value, 0 on the first enable.
        yield return 0;

        if(FindObjectOfType<SpawnerManager>())
            buttonMode = FindObjectOfType<SpawnerManager>().activeButtonsMode;
        else
        {
            Debug.LogWarning("Spawner manager not found button mode set to all");
            buttonMode = SpawnerManager.activeButtonsModes.all;
        }
    }

    private void Update()
    {
        jump = false;
        crouch = false;
        attack = false;
        down = false;
        moveSpeed = 1;

        if (userControl)
        {
            if (Input.touchSupported)
            {
                switch (GameManagerScript.Instance.settings.controlsMode)
                {
                    case Settings.ControlsModes.Standard:
                        StandardControlsMode();
                        break;
                    case Settings.ControlsModes.ScreenClick:
                        ScreenClickControlsMode();
                        break;
                    default:
                        StandardControlsMode();
                        break;
                }
            }
            else
            {
                jump = Input.GetKeyDown(KeyCode.Space);
                // Lower button modes unlock more actions: crouch and down need two or lower, slow
                // needs three or lower, and attack needs exactly the all mode.
                if (buttonMode <= SpawnerManager.activeButtonsModes.two)
                {
                    crouch = Input.GetKey(KeyCode.C);
                    down = Input.GetKey(KeyCode.V);
                }
                if (buttonMode <= SpawnerManager.activeButtonsModes.three)
                {
                    slow = Input.GetKey(KeyCode.X);
                }

                if (buttonMode == SpawnerManager.activeButtonsModes.all)
                {
                    attack = Input.GetKey(KeyCode.Z);
                }

                if (slow)
                    moveSpeed = 0.5f;
            }

        }

        character.Move(moveSpeed, crouch, jump, attack, down);
    }

    private void ScreenClickControlsMode()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                CheckTouchPositionScreenClickMode(Input.GetTouch(i));
            }
        }
        else
        {
            touchDuration = 0;
        }
    }

    /// <summary>
    /// Screen-click layout: above 40% of screen height a new touch jumps, except in the top-right
    /// corner at or above 87% height and within 0.6 screen heights of the right edge, where nothing
    /// happens. Below 26%, the rightmost column attacks, the next slows, and the rest does down
    /// actions; the band between 26% and 40% also does down actions. Example at 1920x1080: y 500 is
    /// above 432 and jumps, while y 950 with x 1300 is ignored, because 950 ≥ 939.6 and 1300 ≥
    /// 1272.
    /// </summary>
    private Touch CheckTouchPositionScreenClickMode(Touch touch)
    {
        Vector3 touchPosition = touch.position;
        if (touchPosition.y > 0.4f * screenHeight)
        {
            if (touchPosition.y < 0.87f * screenHeight || touchPosition.x < screenWidth - 0.6f * screenHeight)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    jump = true;
                }
            }
        }
        else if (touchPosition.y < 0.26f * screenHeight)
        {
            if (touchPosition.x > screenWidth - clickablebuttonWidthPixels) //Only if the Finger is in the Striking Area
            {
                if (buttonMode == SpawnerManager.activeButtonsModes.all)
                {
                    attack = true;
                    buttons[3].setTouched();
                }
            }
            else if (touchPosition.x > screenWidth - 2 * clickablebuttonWidthPixels) //Only If Finger is in the Slowing Area
            {
                if (buttonMode <= SpawnerManager.activeButtonsModes.three)
                {
                    moveSpeed = 0.5f;
                    buttons[2].setTouched();
                }
            }
            else
            {
                DownActions(touch);
            }
        }
        else
        {
            DownActions(touch);
        }
        return touch;
    }
    /// <summary>
    /// A touch that ends before 0.3 s of accumulated time sends down, and any other frame past 0.1
    /// s sends crouch. For example, holding for 0.2 s gives crouch from 0.1 s onward and then a
    /// down on release, while a 0.5 s hold ends with crouch only.
    /// </summary>
    private void DownActions(Touch touch)
    {
        // The touch zones follow the same button modes as the keys.
        if (buttonMode > SpawnerManager.activeButtonsModes.two)
            return;

        if (touch.phase == TouchPhase.Began)
        {
            touchDuration = 0;
        }

        buttons[1].setTouched();
        touchDuration += Time.deltaTime;

        if (touch.phase == TouchPhase.Ended && touchDuration < 0.3)
        {
            down = true;
        }
        else if (touchDuration > 0.1)
        {
            crouch = true;
        }
    }

    private void StandardControlsMode()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                CheckTouchPosition(Input.GetTouch(i));
            }
        }
        else
        {
            touchDuration = 0;
        }
    }

    /// <summary>
    /// Standard layout: the two left columns are jump and down and the two right columns are attack
    /// and slow. Touches between them do nothing, and the top-right corner is excluded as in
    /// screen-click mode.
    /// </summary>
    private void CheckTouchPosition(Touch touch)
    {
        Vector3 touchPosition = touch.position;
        // Only if we press on the screen bellow 0.13f*screenHeight (0.87%f) (There is no buttons there)
        if (touchPosition.y < 0.87f * screenHeight || touchPosition.x < screenWidth - 0.6f * screenHeight)
        {

            if (touchPosition.x < clickablebuttonWidthPixels) //ToJump Button
            {
                if (touch.phase == TouchPhase.Began)
                {
                    jump = true;
                }

                buttons[0].setTouched();

            }
            else if (touchPosition.x < 2 * clickablebuttonWidthPixels)//Down Button
            {
                DownActions(touch);
            }
            else if (touchPosition.x > screenWidth - clickablebuttonWidthPixels) //Only if the Finger is in the Striking Area
            {
                if (buttonMode == SpawnerManager.activeButtonsModes.all)
                {
                    attack = true;
                    buttons[3].setTouched();
                }
            }
            else if (touchPosition.x > screenWidth - 2 * clickablebuttonWidthPixels) //Only If Finger is in the Slowing Area
            {
                if (buttonMode <= SpawnerManager.activeButtonsModes.three)
                {
                    moveSpeed = 0.5f;
                    buttons[2].setTouched();
                }
            }
        }
    }

    public void TurnOff()
    {
        userControl = false;
    }

    /// <summary>
    /// Searches for the buttons again when the array is missing or empty, so control can be turned
    /// back on even if none were found in Awake.
    /// </summary>
    public void TurnOn()
    {
        if (buttons == null || buttons.Length == 0)
        {
            buttons = GameObject.FindObjectOfType<RunnerGameController>().ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
        }
        userControl = true;
    }

}
