/*
 * Swaps the character's body at run time: it loads a hero prefab for a numbered state, parents it
 * here, and points the inherited ground check, animator, floor collider and effects at it. It then
 * restarts the roar and blink loops; for example, state 2 loads HeroStates/HeroDynamic2.
 */
using UnityEngine;

public class PlatformerMultipleCharacter2D : PlatformerCharacter2D
{
    private GameObject currentCharacter;

    /// <summary>
    /// Sets the body and loads the hero state held by the SpawnerManager, which must exist in the
    /// scene.
    /// </summary>
    void Awake()
    {
        rigBody = rigidbody2D;
        LoadHeroState(FindObjectOfType<SpawnerManager>().HeroState);
    }
    public void LoadHeroState(int state = 1)
    {
        heroState = state;
        
        //We remove the old character
        if (currentCharacter != null)
        {
            // The old child is renamed first, so the CurrentCharacter lookups below find only the
            // new one; the old one is destroyed after the references have been switched.
            currentCharacter.name = "OldCharacter";
        }

        GameObject _Character = Instantiate(Resources.Load<GameObject>("HeroStates/HeroDynamic" + heroState)) as GameObject;
        _Character.transform.parent = transform;
        _Character.transform.localPosition = Vector3.zero;
        _Character.name = "CurrentCharacter";
        
        // Setting up references.
        cachedTransform = transform;
        groundCheck = _Character.transform.Find("GroundCheck");
        anim = _Character.GetComponent<Animator>();
        floorCollider = _Character.GetComponent<CircleCollider2D>();

        //We start the auto roar
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        StartCoroutine("AutoRoar");

        StartCoroutine("Blink");

        if (cachedTransform.Find("CurrentCharacter/GroundCheck/DoubleJumpPoofFx"))
        {
            DoubleJumpFx = cachedTransform.Find("CurrentCharacter/GroundCheck/DoubleJumpPoofFx").gameObject.GetComponent<ParticleSystem>();
        }
        else
        {
            DoubleJumpFx = cachedTransform.Find("CurrentCharacter/GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
        }

        dustSystem = transform.Find("CurrentCharacter/GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();

        GetComponent<CharacterBehaviourScript>().UpdateHeroState();

       
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
        }

        currentCharacter = _Character;
    }
}
