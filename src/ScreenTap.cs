/*
 * Reads taps in the slot-machine scene. The first touch or mouse press stops the lottery and makes
 * the pterodactyl attack. After endLottery, the next press returns to the previous scene.
 */
using UnityEngine;

public class ScreenTap : MonoBehaviour {

    GUIController guiController;
    SlotMachinePterodactylController pteroController;
    lotteryController lotController;
	void Start ()
    {
        guiController = GUIController.Instance;
        pteroController = GetComponentInChildren<SlotMachinePterodactylController>();
        lotController = GetComponentInChildren<lotteryController>();
	}

    /// <summary>
    /// isTouch is never cleared, so the stop-and-attack step happens once per instance.
    /// </summary>
    bool isTouch;
    bool end;
	void Update ()
    {
        if (!isTouch)
        {
            // On touch devices exactly one finger counts as a tap; otherwise a held left mouse
            // button counts.
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    isTouch = true;
                    this.GetComponent<SlotMachineController>().stopLottery();
                    pteroController.stopAndAttack();
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    isTouch = true;
                    this.GetComponent<SlotMachineController>().stopLottery();
                    pteroController.stopAndAttack();
                }
            }
        }

        // end is cleared before leaving, so backToPrevScene is requested only once per endLottery
        // call.
        if (end)
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    end = false;
                    GetComponent<SlotMachineController>().backToPrevScene();
                }
            }
            else if (Input.GetMouseButton(0))
            {
                end = false;
                GetComponent<SlotMachineController>().backToPrevScene();
            }
        }
	}

    public void endLottery()
    {
        end = true;
    }
}
