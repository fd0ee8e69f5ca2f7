/*
 * Holds one mission's data: its text, its progress, start and target values, difficulty and time
 * limit, plus enums for its state, the kind of target, the finish condition and where it applies.
 * XmlSerializer writes the id as an attribute and the public read/write properties as elements. It
 * uses the parameterless constructor when reading. The full constructor copies its arguments but
 * unlocks any difficulty-1 mission, whatever state it is given.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class Mission
{
    private string description = string.Empty;
    private float progressValue;
    private float targetValue;
    /// <summary>
    /// The parameterless constructor leaves the state at locked, the first enum value, even though
    /// difficulty starts at 1.
    /// </summary>
    private int difficultyLevel = 1;
    private float progressStartValue;
    private float missionTime;
    private int meatRewardValue = 0;

    private MissionStates missionState;
    private MissionTargets missionTarget;
    private MissionFinishConditions finishCondition;
    private MissionPlacements missionPlacement;

	public enum MissionStates{
		locked,
		unlocked,
		active,
		finished,
		disabled,
	    failed
	}
    public enum MissionRewardType {
        meats,
        other
    }

    public enum MissionPlacements{
		campaignMode,
		endlessMode,
	    anyRunMode,
	    vsMode,
	    anywhere
	}

	public enum MissionTargets{
		score,
		meat,
		distance,
		runTime,
        powerUps,
        powerUpScoreBooster,
        powerUpUnbeatableSprinter,
        powerupMeatMagnet,
        powerupFearlessKiller,
        extraLife,
        indestructibility,
        superPowerVS,
        winVS,
        eatSmallDino,
        spendMeat,
        slotMachine,
        death,
        meatByMagnet
	}

	public enum MissionFinishConditions{
		singleRun,
        givenTime,
        none,
        noCollision
	}

	public Mission(){}
	public Mission(int id, string description, int difficultyLevel,
        float progressValue,  float targetValue, MissionStates missionState, MissionTargets missionTarget,
	               MissionFinishConditions finishCondition, MissionPlacements missionPlacement,
	               float missionTime)
	{
		this.id = id;
		this.description = description;
		this.difficultyLevel = difficultyLevel;
		this.progressValue = progressValue;
		this.targetValue = targetValue;
		this.missionState = missionState;
		this.missionTarget = missionTarget;
		this.finishCondition = finishCondition;
		this.missionPlacement = missionPlacement;
		this.missionTime = missionTime;
		
		// A difficulty-1 mission is always stored as unlocked, even when another state is passed
		// in.
		if(difficultyLevel==1)
		{
			this.missionState = MissionStates.unlocked;
		}
	}

	[XmlAttributeAttribute("id")]
	public int id;



    public MissionPlacements MissionPlacement
    {
        get { return missionPlacement; }
        set { missionPlacement = value; }
    }

    public MissionFinishConditions FinishCondition
    {
        get { return finishCondition; }
        set { finishCondition = value; }
    }

    public MissionTargets MissionTarget
    {
        get { return missionTarget; }
        set { missionTarget = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public MissionStates MissionState
    {
        get { return missionState; }
        set { missionState = value; }
    }

    public int DifficultyLevel
    {
        get { return difficultyLevel; }
        set { difficultyLevel = value; }
    }

    public float ProgressValue
    {
        get { return progressValue; }
        set { progressValue = value; }
    }

    public float ProgressStartValue
    {
        get { return progressStartValue; }
        set { progressStartValue = value; }
    }

    public float TargetValue
    {
        get { return targetValue; }
        set { targetValue = value; }
    }

    public float MissionTime
    {
        get { return missionTime; }
        set { missionTime = value; }
    }

    public int MeatRewardValue
    {
        get
        {
            // Zero means the reward has not been set, so the first read fills it from MissionsData
            // by difficulty, and a stored 0 is replaced.
            if (meatRewardValue == 0) {
                meatRewardValue = MissionsData.getMissionMeatReward(difficultyLevel);
            }
            return meatRewardValue;
        }
        set { meatRewardValue = value; }
    }
}
