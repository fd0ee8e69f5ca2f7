/*
 * Switches the hero's pattern-collecting state when something enters this trigger, at most once
 * per enable. startCollect turns collecting on, notifies the bonus icon, and grants super speed if
 * the last activated bonus was UnbeatableSprinter. stopCollect turns both off, and any other type
 * only clears collecting. The scene objects it talks to are found lazily with FindObjectOfType and
 * cached.
 */
using UnityEngine;

public class PatternsTrigger : MonoBehaviour
{
    public TriggersPatternTypes type;
    private PlatformerCharacter2D platformerCharacter2D;
    private BonusIconScript bonusIconScript;
    private RunnerGameController runnerGameController;
    public RunnerGameController RunnerGameController
    {
        get
        {
            // Unity's null check also treats a destroyed controller as missing, so it is looked up
            // again.
            if (!runnerGameController)
            {
                this.runnerGameController = FindObjectOfType<RunnerGameController>();
            }
            return runnerGameController;
        }
    }

    void OnEnable()
    {
        // Re-enabling the object arms the trigger again.
        triggerred = false;
    }

    private bool triggerred = false;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Later entries, from any collider, are ignored until the next OnEnable.
        if (!triggerred)
        {
            triggerred = true;

            switch (type)
            {
                case TriggersPatternTypes.startCollect:
                    GameManagerScript.Instance.heroGameState.collectPattern = true;
                    getBonusIconScript().PatternTrigger(true);
                    if (RunnerGameController.lastBonusActivated == BonusCollectScript.Bonuses.UnbeatableSprinter)
                    {
                        getPlatformerCharacter2D().SuperSpeed(true);
                    }
                    break;

                case TriggersPatternTypes.stopCollect:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    // Super speed is switched off on stop whatever bonus was active.
                    getPlatformerCharacter2D().SuperSpeed(false);
                    getBonusIconScript().PatternTrigger(false);
                    break;

                default:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    break;
            }
        }
    }

    PlatformerCharacter2D getPlatformerCharacter2D()
    {
        if (platformerCharacter2D == null)
        {
            platformerCharacter2D = FindObjectOfType<PlatformerCharacter2D>();
        }
        return platformerCharacter2D;
    }
    BonusIconScript getBonusIconScript()
    {
        if (bonusIconScript == null)
        {
            bonusIconScript = FindObjectOfType<BonusIconScript>();
        }
        return bonusIconScript;
    }

    public enum TriggersPatternTypes
    {
        startCollect,
        stopCollect,
        startEndless,
    }
}
