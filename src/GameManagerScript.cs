using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using DinoRunner;

/// <summary>
/// The game manager: one object for the whole run, made by the first scene controller from its
/// gameManagerPrefab and kept across scene loads. It holds the saved state (hero, settings, level
/// records, achievements), the missions manager, the scene-to-scene values and the sounds.
/// Saves are BinaryFormatter files in Application.persistentDataPath: the hero in
/// Constants.saveFileName, the settings in Constants.settingsFileName, the level records in
/// levelsFileName and the achievements in achievementsFileName.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
	public static GameManagerScript Instance;

	public static int CurrentLevelNumber = 1;
	public static int CURRENT_VS_ENEMY;
	public static int BOSS_VS;
	public static bool IsResumedOrRessurect;
	public static bool isConnected;
	public static bool isStoreLoaded;

	public static event Action OnEatSmallDino;
	public static event Action OnFearlessKiller;
	public static event Action OnMagnet;
	public static event Action OnPowerup;
	public static event Action OnScoreBooster;
	public static event Action OnUnbeatableSprinter;
	public static event Action OnRestartGame;

	private const string levelsFileName = "/levels.gd";
	private const string achievementsFileName = "/achievements.gd";

	public GoogleAnalyticsV3 googleAnalytics;

	public HeroGameState heroGameState;
	public Settings settings;
	public GameLevels gameLevels;
	public AchievementsData achievementsData;

	public stagesEnum openStage;
	public AwardKind prizeForAds;
	public int currentHeroState = 1;
	public int resurrectAdsCounter;
	public int vsFinalBossFightCounter;
	public string previouslyLoadedScene;
	public string nextLoadedScene;
	public bool isMediaOpened;
	public bool isLotteryActive;
	public bool soundsLoaded;

	private Dictionary<SoundNames, AudioClip> sounds;
	private AudioSource musicSource;
	private AudioSource effectsSource;
	private AudioSource dinoSource;
	private AudioSource pauseEffectsSource;
	private AudioSource immortalitySource;
	private bool musicPaused;
	private bool immortalityPaused;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		isConnected = Application.internetReachability != NetworkReachability.NotReachable;

		HeroGameState.HeroSerializer hero = (HeroGameState.HeroSerializer)Load(Constants.saveFileName);
		heroGameState = hero != null ? hero.hero : new HeroGameState();
		settings = (Settings)Load(Constants.settingsFileName) ?? new Settings();
		gameLevels = (GameLevels)Load(levelsFileName) ?? new GameLevels();
		achievementsData = (AchievementsData)Load(achievementsFileName) ?? new AchievementsData();
		gameLevels.LoadLimits();

		// Every start is counted for the promotion popup, and the save is written at once, so a
		// first start leaves a fresh save behind.
		heroGameState.gameStartsCounter++;
		SaveGame();
		SaveSettings();
		SaveAchievements();

		musicSource = gameObject.AddComponent<AudioSource>();
		effectsSource = gameObject.AddComponent<AudioSource>();
		dinoSource = gameObject.AddComponent<AudioSource>();
		pauseEffectsSource = gameObject.AddComponent<AudioSource>();
		immortalitySource = gameObject.AddComponent<AudioSource>();
		immortalitySource.loop = true;
	}

	#region Saves
	private object Load(string fileName)
	{
		string path = Application.persistentDataPath + fileName;
		if (!File.Exists(path))
			return null;
		using (FileStream file = File.OpenRead(path))
		{
			return new BinaryFormatter().Deserialize(file);
		}
	}

	private void Save(string fileName, object data)
	{
		using (FileStream file = File.Create(Application.persistentDataPath + fileName))
		{
			new BinaryFormatter().Serialize(file, data);
		}
	}

	public void SaveHero()
	{
		Save(Constants.saveFileName, new HeroGameState.HeroSerializer(heroGameState));
	}

	/// <summary>
	/// The hero and the level records.
	/// </summary>
	public void SaveGame()
	{
		SaveHero();
		Save(levelsFileName, gameLevels);
	}

	public void SaveSettings()
	{
		Save(Constants.settingsFileName, settings);
	}

	public void SaveAchievements()
	{
		Save(achievementsFileName, achievementsData);
	}

	/// <summary>
	/// The missions manager lives on this object, so it is made once and keeps its event
	/// subscriptions for the whole run; each scene that shows missions refreshes it here.
	/// </summary>
	public void InitMissionsManager()
	{
		MissionsManager missionsManager = GetComponent<MissionsManager>();
		if (!missionsManager)
			missionsManager = gameObject.AddComponent<MissionsManager>();
		missionsManager.UpdateMissions();
	}

	/// <summary>
	/// Nothing to save before the first scene has made the missions manager.
	/// </summary>
	public void SaveMission()
	{
		MissionsManager missionsManager = GetComponent<MissionsManager>();
		if (missionsManager)
			missionsManager.SaveMission();
	}
	#endregion

	#region Queries
	public GameLevel GetCurrentLevel()
	{
		return gameLevels.gameLevelsArray[CurrentLevelNumber - 1];
	}

	/// <summary>
	/// Hero states 1 to 5: one more for every nine levels completed in a row from level 1, as the
	/// cave counts its dinos.
	/// </summary>
	public int MaxUnlockedHeroState()
	{
		int completed = 0;
		while (completed < gameLevels.gameLevelsArray.Length && gameLevels.gameLevelsArray[completed].LevelStatus == LevelStatuses.Completed)
			completed++;
		return Mathf.Min(completed / 9, 4) + 1;
	}

	/// <summary>
	/// The promotion popup shows at most once a day; day is the day of the month.
	/// </summary>
	public bool checkPopupTime(int day)
	{
		return heroGameState.lastPopupDisplayDay != day;
	}

	public void resetGameRuns()
	{
		heroGameState.gameStartsCounter = 0;
		SaveHero();
	}

	/// <summary>
	/// Draws the prize for the next reward ad.
	/// </summary>
	public void getRandomPrize()
	{
		prizeForAds = (AwardKind)UnityEngine.Random.Range(0, 4);
	}

	/// <summary>
	/// Only when vibrations are on.
	/// </summary>
	public void Vibrate()
	{
		if (settings.VibrationsEnabled)
			Handheld.Vibrate();
	}
	#endregion

	#region Events
	public void EventEatSmallDino()
	{
		if (OnEatSmallDino != null)
			OnEatSmallDino();
	}

	public void EventMagnet()
	{
		if (OnMagnet != null)
			OnMagnet();
		EventPowerup();
	}

	public void EventScoreBooster()
	{
		if (OnScoreBooster != null)
			OnScoreBooster();
		EventPowerup();
	}

	public void EventFearlessKiller()
	{
		if (OnFearlessKiller != null)
			OnFearlessKiller();
		EventPowerup();
	}

	public void EventUnbeatableSprinter()
	{
		if (OnUnbeatableSprinter != null)
			OnUnbeatableSprinter();
		EventPowerup();
	}

	/// <summary>
	/// Each of the four power-ups also counts as a power-up in general.
	/// </summary>
	private void EventPowerup()
	{
		if (OnPowerup != null)
			OnPowerup();
	}

	public void EventRestartGame()
	{
		if (OnRestartGame != null)
			OnRestartGame();
	}
	#endregion

	#region Sounds
	/// <summary>
	/// Takes the clips of the Sound components under the loaded "Audio/Sounds" object, by name.
	/// </summary>
	public void LoadSounds(GameObject soundsObject)
	{
		sounds = new Dictionary<SoundNames, AudioClip>();
		foreach (Sound sound in soundsObject.GetComponentsInChildren<Sound>())
		{
			sounds[sound.Name] = sound.AudioClip;
		}
		soundsLoaded = true;
	}

	/// <summary>
	/// Loads the sounds here when the game started without the loading scene. Null for a name the
	/// sounds lack; the sound is then not played.
	/// </summary>
	private AudioClip GetClip(SoundNames name)
	{
		AudioClip clip;
		if (!soundsLoaded)
			LoadSounds(Resources.Load<GameObject>("Audio/Sounds"));
		sounds.TryGetValue(name, out clip);
		return clip;
	}

	private void PlayEffect(AudioSource source, SoundNames name)
	{
		AudioClip clip = GetClip(name);
		if (clip != null)
		{
			source.volume = settings.EffectsVolume;
			source.PlayOneShot(clip);
		}
	}

	public void PlaySoundEffect(SoundNames name)
	{
		PlayEffect(effectsSource, name);
	}

	public void PlayDinoSound(SoundNames name)
	{
		PlayEffect(dinoSource, name);
	}

	/// <summary>
	/// For sounds over a paused game (win dialog teeth, VS claws): its source is not stopped by
	/// PauseAllSounds.
	/// </summary>
	public void PlayPauseSoundEffect(SoundNames name)
	{
		PlayEffect(pauseEffectsSource, name);
	}

	public void PlayStoneSound()
	{
		PlayEffect(effectsSource, SoundNames.StoneRoll);
	}

	public void PlayStoneImpactSound()
	{
		PlayEffect(effectsSource, SoundNames.StoneImpact);
	}

	public void PlayMusic(SoundNames name, bool loop)
	{
		musicSource.Stop();
		musicPaused = false;
		musicSource.clip = GetClip(name);
		if (musicSource.clip != null)
		{
			musicSource.loop = loop;
			musicSource.volume = settings.MusicVolume;
			musicSource.Play();
		}
	}

	/// <summary>
	/// Loops the music from one of its random start markers (Constants.GetRandomSoundMarkerTime).
	/// </summary>
	public void PlayRandomStartMusic(SoundNames name)
	{
		PlayMusic(name, true);
		if (musicSource.clip != null)
			musicSource.time = Constants.GetRandomSoundMarkerTime(name);
	}

	public void PlayImmortalityLoop(bool play)
	{
		immortalitySource.Stop();
		immortalityPaused = false;
		if (play)
		{
			immortalitySource.clip = GetClip(SoundNames.ImmortalityLoop);
			if (immortalitySource.clip != null)
			{
				immortalitySource.volume = settings.EffectsVolume;
				immortalitySource.Play();
			}
		}
	}

	/// <summary>
	/// Pauses the music and the immortality loop where they are and cuts the effects.
	/// </summary>
	public void PauseAllSounds()
	{
		if (musicSource.isPlaying)
		{
			musicSource.Pause();
			musicPaused = true;
		}
		if (immortalitySource.isPlaying)
		{
			immortalitySource.Pause();
			immortalityPaused = true;
		}
		effectsSource.Stop();
		dinoSource.Stop();
	}

	/// <summary>
	/// Play resumes a paused source where it was paused.
	/// </summary>
	public void ResumeOnlyMusic()
	{
		if (musicPaused)
			musicSource.Play();
		musicPaused = false;
	}

	public void ResumeAllSounds()
	{
		ResumeOnlyMusic();
		if (immortalityPaused)
			immortalitySource.Play();
		immortalityPaused = false;
	}

	public void StopMusic()
	{
		musicSource.Stop();
		musicPaused = false;
	}

	public void SetMusicTempo(float tempo)
	{
		musicSource.pitch = tempo;
	}
	#endregion
}
