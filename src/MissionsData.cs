/*
 * Tracks the player's missions: missions read from an XML resource are sorted into per-difficulty
 * lists, and up to three of them are kept as the active set. The constructor and UpdateDataFromXML
 * both rebuild the difficulty lists and end with InitActiveMissions. InitActiveMissions retires
 * finished missions and fills empty slots through ActivateNewMission, scanning from the easiest
 * level upward. The whole object is saved through the nested MissionSerializer, while the XML
 * container is excluded and reloaded on demand. A mission moves from locked or unlocked to active,
 * then to finished, and the next rebuild turns finished into disabled.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using DinoRunner;

/// <summary>
/// Serializable so that missionsArray, activeMissions and the scalar fields can be stored through
/// MissionSerializer; missionsDataXML is excluded by [NonSerialized] and comes back null after
/// loading.
/// </summary>
[Serializable]
public class MissionsData {

    // nie wyliczane w skrypcie tylko z pliku, aby ręcznie móc uregulować poziom trudności itp
    [NonSerialized]
    public MissionContainer missionsDataXML;

    // tablica misji, 0 element zawiera misje o 1-szym stopniu trudności, itd.
    public List<Mission>[] missionsArray;

    // lista bierzacych misji wyswietlanych
    public List<Mission> activeMissions;

    /// <summary>
    /// Set to Constants.BUNDLE_VERSION whenever the data is built from XML; MissionsManager
    /// compares it on load to decide whether UpdateDataFromXML must run.
    /// </summary>
    public string bundleVersion = "0";

	/// <summary>
	/// Number of difficulty buckets in missionsArray: the highest DifficultyLevel found in the XML,
	/// and never below 1.
	/// </summary>
	public int maxDifficultLevel = 1;
    // ilosc wyswietlanych misji
    private int maxActiveMissions = 3;

    /// <summary>
    /// Builds a fresh state in which every XML mission is copied into its difficulty bucket as
    /// locked with zero progress, after which the active slots are filled.
    /// </summary>
    public MissionsData()
    {
		
        missionsDataXML = MissionContainer.LoadMissionsFromXml();

        bundleVersion = Constants.BUNDLE_VERSION;



        // poziom trudności struktury tabel
        maxDifficultLevel = GetMaxDifficultLevel();
        // Every bucket is created before filling, so a level with no missions is an empty list
        // rather than null.
        missionsArray = new List<Mission>[maxDifficultLevel];
        for (int i = 0; i < missionsArray.Length; i++){
            missionsArray[i] = new List<Mission>();
        }

        foreach (Mission item in missionsDataXML.missions){
            // DifficultyLevel is 1-based, so a mission of level 3 goes into missionsArray[2]; a
            // level below 1 would index outside the array.
            missionsArray[item.DifficultyLevel - 1].Add(new Mission(item.id, item.Description, item.DifficultyLevel, 0, item.TargetValue, Mission.MissionStates.locked, item.MissionTarget, item.FinishCondition, item.MissionPlacement, item.MissionTime));
        }

        InitActiveMissions();
    }


    /// <summary>
    /// Meat reward for each difficulty level, indexed directly by the level number.
    /// </summary>
    private static int[] rewards = new int[] {1, 100, 200, 300, 400, 500, 600, 800, 900, 1000};

    public static int getMissionMeatReward(int difficultyLevel){
        // Accepts only levels 1 to 9, so entry 0 is never returned. Level 3 yields 300, while
        // level 0 or level 10 logs an error and yields 0.
        if (difficultyLevel > 0 && difficultyLevel < rewards.Length)
            return rewards[difficultyLevel];
        Debug.LogError("class: MissionsData, getMissionMeatReward(difficultyLevel): difficultyLevel in rewards out of array bounds");
        return 0;
    }

    /// <summary>
    /// Updates the XML data.
    /// </summary>
    public void UpdateDataFromXML()
    {
        // Rebuilds the missions after a version change while keeping the player's ongoing and
        // completed missions.
        bundleVersion = Constants.BUNDLE_VERSION;
        missionsDataXML = MissionContainer.LoadMissionsFromXml();

        // poziom trudności struktury tabel

        maxDifficultLevel = GetMaxDifficultLevel();


        Mission[] missionsXML = missionsDataXML.missions;

        // The new buckets are built beside the old missionsArray, which stays in place until the
        // loop ends so that GetMissionByID can still find the saved copy of each mission.
        List<Mission>[] newMissionsArray = new List<Mission>[maxDifficultLevel];
        // zbieranie misji ze starej struktury
        for (int i = 0; i < newMissionsArray.Length; i++)
        {
            newMissionsArray[i] = new List<Mission>();
        }

        for (int i = 0; i < missionsXML.Length; i++)
        {
            Mission newMission = new Mission(missionsXML[i].id, missionsXML[i].Description, missionsXML[i].DifficultyLevel, 
                0, missionsXML[i].TargetValue, Mission.MissionStates.locked, missionsXML[i].MissionTarget, 
                missionsXML[i].FinishCondition, missionsXML[i].MissionPlacement, missionsXML[i].MissionTime);

            // The bucket is chosen by the XML level, even when the saved level copied below
            // differs.
            newMissionsArray[missionsXML[i].DifficultyLevel - 1].Add(newMission);

            Mission oldMission = GetMissionByID(missionsXML[i].id);
            if (oldMission != null)
            {
                // Only active and finished missions carry over their saved fields. Any other saved
                // state, including disabled, comes back as locked with progress 0.
                if (oldMission.MissionState == Mission.MissionStates.active
                    || oldMission.MissionState == Mission.MissionStates.finished)
                {
                    newMission.DifficultyLevel = oldMission.DifficultyLevel;
                    newMission.ProgressValue = oldMission.ProgressValue;
                    newMission.TargetValue = oldMission.TargetValue;
                    newMission.MissionState = oldMission.MissionState;
                    newMission.MissionTarget = oldMission.MissionTarget;
                    newMission.FinishCondition = oldMission.FinishCondition;
                    newMission.MissionPlacement = oldMission.MissionPlacement;
                    newMission.MissionTime = oldMission.MissionTime;
                }
            }
        }
        missionsArray = null;
        missionsArray = newMissionsArray;

        // Finished missions kept above become disabled here, and the empty slots are refilled from
        // the new data.
        InitActiveMissions();
    }



    /// <summary>
    /// Gets the max difficult level.
    /// </summary>
    /// <returns>The max difficult level.</returns>
    private int GetMaxDifficultLevel()
    {
        // Starts at 1 so that at least one bucket exists even if the XML lists no missions; levels
        // 1, 3 and 2 give 3.
        int difficultLevel=1;
        foreach (Mission mission in missionsDataXML.missions)
        {
            if (mission.DifficultyLevel > difficultLevel)
            {
                difficultLevel = mission.DifficultyLevel;
            }
        }
        return difficultLevel;
    }

    /// <summary>
    /// Gets the mission by ID.
    /// </summary>
    /// <returns>The mission by ID.</returns>
    /// <param name="id">Identifier.</param>
    private Mission GetMissionByID(int id)
    {
        // Linear search over every bucket that returns the first mission with this id, or null
        // when the id is absent.
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission item in missionsArray[i])
            {
                if (item.id == id){
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the missions XML.
    /// </summary>
    /// <value>The missions XML.</value>
    public Mission[] MissionsXML
    {
        get
        {
            // The field is [NonSerialized], so after deserialization it is null and the XML is
            // loaded again on first access.
            if (missionsDataXML == null)
            {
                missionsDataXML = MissionContainer.LoadMissionsFromXml();
            }
            return missionsDataXML.missions;
        }
    }

    /// <summary>
    /// Initialises the missions.
    /// </summary>
    public List<Mission> InitActiveMissions()
    {
        // Replaces the active list with a new one. ValideNewMissionTarget reads this field, so it
        // checks against the list being built.
        activeMissions = new List<Mission>();
        int activeCount = 0;

        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission item in missionsArray[i])
            {
                // Retiring a finished mission to disabled frees its slot for a new one.
                if (item.MissionState == Mission.MissionStates.finished)
                {
                    item.MissionState = Mission.MissionStates.disabled;
                    Debug.Log("Mission.MissionStates.disabled");
                }
                // At most maxActiveMissions active missions are taken. Further active missions
                // keep their state but are not listed.
                if (activeCount < maxActiveMissions && item.MissionState == Mission.MissionStates.active)
                {
                    activeMissions.Add(item);
                    activeCount++;
                }
            }
        }
        // Fills the remaining slots. With one active mission found, ActivateNewMission is called
        // twice, and each pick is added before the next call so its target is excluded.
        for (int i = activeCount; i < maxActiveMissions; i++)
        {
			Mission activateMission = ActivateNewMission(activeMissions);
			if(activateMission== null)
				Debug.Log("activeMissions.Add = null");
            activeMissions.Add(activateMission);
        }
        return activeMissions;
    }


    /// <summary>
    /// Updates the active missions.
    /// </summary>
    /// <returns>The active missions.</returns>
    public List<Mission> UpdateActiveMissions()
    {
        // Works like InitActiveMissions, except that failed missions are also set back to active
        // before the list is rebuilt.
        Debug.Log("UpdateActiveMissions()");
        activeMissions = new List<Mission>();

        for (int i = activeMissions.Count - 1; i >= 0; i--)
        {
            if (activeMissions[i].MissionState == Mission.MissionStates.finished)
            {
                activeMissions[i].MissionState = Mission.MissionStates.disabled;
                activeMissions.RemoveAt(i);
            }
        }
        int activeCount = 0;
        // przejrzenie misji w postępie
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission item in missionsArray[i])
            {
                if (item.MissionState == Mission.MissionStates.finished)
                {
                    item.MissionState = Mission.MissionStates.disabled;
                }
                else if (item.MissionState == Mission.MissionStates.failed)
                {
                    item.MissionState = Mission.MissionStates.active;
                }
                if (activeCount < maxActiveMissions && item.MissionState == Mission.MissionStates.active)
                {
                    activeMissions.Add(item);
                    activeCount++;
                }
            }
        }

        // wypełnienie nowymi misjami jeżeli jest za mało, active
        for (int i = activeCount; i < maxActiveMissions; i++)
        {
            activeMissions.Add(ActivateNewMission(activeMissions));
        }
        return activeMissions;
    }

    /// <summary>
    /// Activates the new mission.
    /// </summary>
    /// <param name="activeMissions">Active missions.</param>
    private Mission ActivateNewMission(List<Mission> activeMissions)
    {
        // najpierw misje o najniższym stopniu trudności
        for (int i = 0; i < missionsArray.Length ; i++)
        {
            // Takes the first locked or unlocked mission, lowest difficulty first, whose target no
            // listed mission already has, and marks it active.
            foreach (Mission item in missionsArray[i])
            {
                if (item.MissionState == Mission.MissionStates.unlocked || item.MissionState == Mission.MissionStates.locked)
                {
                    if (ValideNewMissionTarget(item.MissionTarget))
                    {
                        item.MissionState = Mission.MissionStates.active;
                        return item;
                    }
                }
            }
        }

        // jęzeli wszystkie odblokowane misje są w trakcie to odblokujemy je znowu
        foreach (Mission item in missionsArray[missionsArray.Length - 1])
        {
            // When no such mission exists, the hardest bucket is recycled: its disabled and locked
            // missions become unlocked so they can be picked again.
            if (item.MissionState == Mission.MissionStates.disabled || item.MissionState == Mission.MissionStates.locked)
            {
                item.MissionState = Mission.MissionStates.unlocked;
            }
        }

        foreach (Mission item in missionsArray[missionsArray.Length - 1])
        {
            if (item.MissionState == Mission.MissionStates.unlocked && ValideNewMissionTarget(item.MissionTarget))
            {
                item.MissionState = Mission.MissionStates.active;
                return item;
            }
        }

        // Last resort when every candidate shares a target with a listed mission: the first
        // mission of the easiest bucket is made active without the target check.
        missionsArray[0][0].MissionState = Mission.MissionStates.active;
        return missionsArray[0][0];
    }

    private bool ValideNewMissionTarget(Mission.MissionTargets target)
    {
        // Reads the activeMissions field, which InitActiveMissions and UpdateActiveMissions
        // replace with the list they are building.
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == target){
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Missions the finished.
    /// </summary>
    /// <param name="finishedMission">Finished mission.</param>
    public void MissionFinished(Mission finishedMission)
    {
        // Only the state changes here. The mission stays in activeMissions until the next
        // InitActiveMissions turns it disabled and refills its slot.
        finishedMission.MissionState = Mission.MissionStates.finished;
    }

    /// <summary>
    /// Serializable for missions
    /// </summary>
    [Serializable]
    public class MissionSerializer : ISerializable
    {
        /// <summary>
        /// The wrapped state, written by GetObjectData and read by the SerializationInfo
        /// constructor; both must use the same key "A".
        /// </summary>
        public MissionsData missionData;

        /// <summary>
        /// Initializes a new instance of the <see cref="MissionSerializer"/> class.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="ctxt">Ctxt.</param>
        public MissionSerializer(SerializationInfo info, StreamingContext ctxt)
        {
            missionData = (MissionsData)info.GetValue("A", typeof(MissionsData));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissionSerializer"/> class.
        /// </summary>
        public MissionSerializer()
        {
            this.missionData = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissionSerializer"/> class.
        /// </summary>
        /// <param name="missionData">Mission data.</param>
        public MissionSerializer(MissionsData missionData)
        {
            this.missionData = missionData;
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="context">Context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("A", missionData);
        }
    }

    /// <summary>
    /// Contener for missions for xml file.
    /// </summary>
    [XmlRootAttribute("MissionCollection")]
    public class MissionContainer
    {
        /// <summary>
        /// Maps the Missions element and its Mission children, under the MissionCollection root,
        /// onto this array.
        /// </summary>
        [XmlArray("Missions"), XmlArrayItem("Mission")]
        public Mission[] missions;
        /// <summary>
        /// Loads the missions from XML.
        /// </summary>
        /// <returns>The missions from XML.</returns>
        public static MissionContainer LoadMissionsFromXml()
        {
            // Reads the TextAsset at the Resources path XmlData/Missions; each call deserializes a
            // new container.
            var xmlSource = Resources.Load("XmlData/Missions", typeof(TextAsset)) as TextAsset;

            var serializer = new XmlSerializer(typeof(MissionContainer));
            return serializer.Deserialize(new StringReader(xmlSource.ToString())) as MissionContainer;
        }
    }
}
