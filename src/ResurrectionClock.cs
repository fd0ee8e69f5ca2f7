/*
 * Sets the Animator speed to 1/5, so a one-second clip plays over five seconds, and relays
 * AnimatorEndTime to the parent dialog's EndTime.
 */
using UnityEngine;

public class ResurrectionClock : MonoBehaviour
{
    ResurrectionDialogScript controller;
    float timeClock = 5.0f;
    void Start()
    {
        controller = GetComponentInParent<ResurrectionDialogScript>();
        GetComponent<Animator>().speed = 1 / timeClock;
    }
    public void AnimatorEndTime()
    {
        controller.EndTime();
    }
}
