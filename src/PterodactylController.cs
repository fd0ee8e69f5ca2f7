/*
 * Flies a pterodactyl leftward toward the hero and swoops at it. Init runs on Awake and on each
 * OnEnable; it resets the height and flags and starts CheckHeroPos, which checks the horizontal
 * distance to the hero every 0.1 s. Within 24 units it plays the warning sound once; within 7 it
 * starts the attack and stops checking. Update then moves it by flag: steady leftward velocity, a
 * smoothed swoop to a point beside the hero, and finally a climb up and to the left.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class PterodactylController : MonoBehaviour
{
    float maxSpeed = 4f;
    Rigidbody2D rigBody;
    bool isFlightLeft;
    bool isAttack;
    bool isFliesAway;
    Camera mainCamera;
    Animator anim;
    float heroDistance;
    Transform heroTransform;
    float basePos;
    bool isSoundPlayed = false;

    float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;


    void Awake ()
    {
        anim = GetComponent<Animator>();
        mainCamera = Camera.main;
        rigBody = this.rigidbody2D;
        heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
        Init();


    }

    void OnEnable ()
    {
        Init();
    }

    void Init ()
    {
        transform.position = new Vector3(transform.position.x, 2.6f);
        isFlightLeft = true;
        isAttack = false;
        isFliesAway = false;
        isSoundPlayed = false;
        StartCoroutine(CheckHeroPos(0.1f));
    }

    IEnumerator CheckHeroPos (float waitTime)
    {
        yield return new WaitForSeconds (waitTime);

        heroDistance = transform.position.x - heroTransform.position.x;

        // The sound is checked before the attack in the same check, so a hero already within 7
        // units hears the sound first, and the attack starts 0.1 s later.
        if ((heroDistance < 24)&& !isSoundPlayed) {
            playAttackSound();
            StartCoroutine(CheckHeroPos(waitTime));
        }
        else if ((heroDistance < 7) && !isAttack && !isFliesAway) {
            startAttack();
        }
        else StartCoroutine(CheckHeroPos(waitTime));
    }

    void startAttack ()
    {
        isAttack = true;
        isFlightLeft = false;
        // basePos records the height where the attack began; BackToBasePose tweens up to 2 units
        // above it.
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

    public void AnimatorEndAttack ()
    {
        
    }


    void BackToBasePose ()
    {
        Debug.Log("BackToBasePose");
        iTween.MoveTo(gameObject, iTween.Hash("y", basePos+2, "time", 1.0f, "easetype", "easeOutQuad"));
        iTween.RotateTo(gameObject, iTween.Hash("z", -20, "time", 0.1f, "easetype", "easeOutQuad"));
    }

    void playAttackSound ()
    {
        isSoundPlayed = true;
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.PteroStart);    
    }


    // Update is called once per frame
    void Update ()
    {
        if (isFlightLeft) {
			rigBody.velocity = new Vector2(-maxSpeed, rigBody.velocity.y);
		}
        if (isAttack) {
            // The swoop eases toward 3 units ahead of and 1 above the hero. Once it drops below 2
            // above the hero's y, the attack ends and the fly-away velocity (-4, 4) takes over.
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x + 3, heroTransform.position.y + 1), ref velocity, smoothTime);
            if (transform.position.y < heroTransform.position.y + 2) {
                EndAttack();
            }
        }
        if (isFliesAway) {
            rigBody.velocity = new Vector2(-maxSpeed, maxSpeed);
        }
    }
}
