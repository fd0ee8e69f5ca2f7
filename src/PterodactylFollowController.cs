/*
 * Drives a pterodactyl that comes in from behind the hero, follows it, swoops at it and flies off.
 * Init waits one frame, puts it at height 7.8 in WaitForStart, and starts CheckHeroPos, a 0.1 s
 * check that advances currentState. Each flight phase is a coroutine that restarts itself every
 * frame until its flag or state changes. All phases share the velocity field used by SmoothDamp,
 * so speed carries over between phases. AnimatorEndAttack starts the fly-away, and the check
 * deactivates the object once it is back near the start height.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class PterodactylFollowController : MonoBehaviour
{
    public enum FlightState 
    {
        WaitForStart,
        FlightRight,
        Attack,
        FliesAway
    }

    float maxSpeed = 7f;
    Rigidbody2D rigBody;
    bool isFlightRight;
    bool isAttack;
    bool isFliesAway;
    public FlightState currentState;
    Camera mainCamera;
    Animator anim;
    float heroDistance;
    Transform heroTransform;
    float basePos;
    bool isSoundPlayed = false;
    float yPos = 2.3f;
    float yPosStart = 7.8f;


    float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;


    void Awake ()
    {
        anim = GetComponent<Animator>();
        mainCamera = Camera.main;
        rigBody = this.rigidbody2D;
        heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
        StartCoroutine(Init());
    }

    void OnEnable ()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init ()
    {
        yield return 0;
        transform.position = new Vector3(transform.position.x, yPosStart);
        isFlightRight = false;
        isAttack = false;
        isFliesAway = false;
        isSoundPlayed = false;
        currentState = FlightState.WaitForStart;
        StartCoroutine(CheckHeroPos(0.1f));      
    }

    IEnumerator CheckHeroPos (float waitTime)
    {
        yield return new WaitForSeconds (waitTime);

        heroDistance = transform.position.x - heroTransform.position.x;
        switch (currentState) {
            case FlightState.WaitForStart:
                // heroDistance is the pterodactyl's x minus the hero's, so -10 or less means the
                // hero is at least 10 units past it. The follow flight then starts and an attack
                // is scheduled 1.5 to 2.5 s later.
                if (heroDistance <= -10) {
                    currentState = FlightState.FlightRight;
                    isFlightRight = true;
                    StartCoroutine(FlightRight());
                    StartCoroutine(WaitForAttack(Random.Range(1.5f, 2.5f)));
                }
                StartCoroutine(CheckHeroPos(waitTime));
                break;

            case FlightState.FlightRight:
                StartCoroutine(CheckHeroPos(waitTime));
                break;

            case FlightState.Attack:
                StartCoroutine(CheckHeroPos(waitTime));
                break;

            case FlightState.FliesAway:
                // Within 0.1 of the start height it stops every coroutine, resets the state and
                // deactivates itself; the next activation runs Init again through OnEnable.
                if (transform.position.y >= yPosStart - 0.1f) {
                    StopAllCoroutines();
                    currentState = FlightState.WaitForStart;
                    gameObject.SetActive(false);
                }
                else {
                    StartCoroutine(CheckHeroPos(waitTime));
                }
                break;
        }
    }


    IEnumerator FlightRight ()
    {
        yield return 0f;
        // Follows just behind the hero at height 2.3, easing with the shared velocity and a 0.3 s
        // smooth time.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x - 0.1f, yPos), ref velocity, smoothTime);
        if (isFlightRight) {
            StartCoroutine(FlightRight());
        }
    }

    IEnumerator WaitForAttack (float wait)
    {
        // The sound delay is wait minus 2, so for the 1.5–2.5 s range it is at most 0.5 s, well
        // before the swoop.
        StartCoroutine(DelaySound(wait - 2));
        yield return new WaitForSeconds(wait);
        // Switching to Attack and clearing isFlightRight ends the follow loop on its next frame.
        // AttackFromLeft then eases toward 4 units ahead of and 1 above the hero.
        currentState = FlightState.Attack;
        isFlightRight = false;
        StartCoroutine(AttackFromLeft ());
        anim.SetTrigger("Attack");
    }

    IEnumerator DelaySound (float wait)
    {
        yield return new WaitForSeconds(wait);
        playAttackSound();
    }

    IEnumerator AttackFromLeft ()
    {
        yield return 0;
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x + 4, heroTransform.position.y + 1), ref velocity, smoothTime);
        if (currentState == FlightState.Attack) {
            StartCoroutine(AttackFromLeft ());
        }
    }

    IEnumerator FlyAwayFromLeft ()
    {
        yield return 0;
        // Targets 14 units ahead of the hero at the start height with double the smooth time, so
        // the climb is slower than the swoop; CheckHeroPos watches the height to end it.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x + 14, yPosStart), ref velocity, smoothTime*2);
        if (currentState == FlightState.FliesAway) {
            StartCoroutine(FlyAwayFromLeft ());
        }
    }



    void startAttack ()
    {
        isAttack = true;
        isFlightRight = false;
        basePos = gameObject.transform.position.y;
        anim.SetTrigger("Attack");
    }

    IEnumerator DelayAttack (float wait)
    {
        yield return new WaitForSeconds(wait);
        anim.SetTrigger("Attack");
    }




    void EndAttack ()
    {
        isAttack = false;
        isFliesAway = true;
    }

    /// <summary>
    /// Switching to FliesAway ends the AttackFromLeft loop on its next frame and starts the
    /// fly-away loop, which CheckHeroPos then watches.
    /// </summary>
    public void AnimatorEndAttack ()
    {
        currentState = FlightState.FliesAway;
        StartCoroutine(FlyAwayFromLeft());
    }


    void BackToBasePose ()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", basePos+2, "time", 1.0f, "easetype", "easeOutQuad"));
        iTween.RotateTo(gameObject, iTween.Hash("z", -20, "time", 0.1f, "easetype", "easeOutQuad"));
    }

    public void AnimatorAttackSound()
    {

    }

    void playAttackSound ()
    {
        isSoundPlayed = true;
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.PteroStart);    
    }
}
