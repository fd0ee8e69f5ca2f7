/*
 * Holds shared game settings: scene names, resource and save paths, bar and reward values,
 * probabilities, timings and starting positions, plus a few lookups built on them. Level rewards
 * come from a private table indexed by level number, obstacle tags map to changes for the rage and
 * chase bars, and two music tracks have tables of start times from which one is picked at random.
 * Fields marked static rather than const can be changed while the game runs.
 */
using System;
using UnityEngine;

namespace DinoRunner
{
	public class Constants
	{
		public const string BUNDLE_VERSION = "1.2";
		/// <summary>
		/// Static, not const, so it can be switched at run time, unlike the consts around it.
		/// </summary>
		public static bool TEST_MODE = false;
		// SCENES
		public const string GAME_SCENE_RUN 						= "RunnerScene";
		public const string GAME_SCENE_VS 						= "VSScene";
		public const string GAME_SCENE_MAINMENU					= "MainMenuScene";
		public const string GAME_SCENE_INTRO					= "IntroGameScene";
		public const string GAME_SCENE_OUTRO					= "OutroGameScene";
		public const string GAME_SCENE_TUTORIALS				= "TutorialsScene";
		public const string GAME_SCENE_CAVE						= "CaveScene";
		public const string GAME_SCENE_SCORES					= "ScoresScene";
		public const string GAME_SCENE_STORE					= "ShopScene";
		public const string GAME_SCENE_SLOTMACHINE				= "SlotMachine";		
		public const string GAME_SCENE_LOADING					= "LoadScene";	
		public const string GAME_SCENE_SPLASHSCREEN				= "SplashScreenScene";	

		public const int VS_TYPE_POWER_BAR						= 1;
		public const int VS_TYPE_CENTER_BAR						= 2;

		public const string settingsFileName 					= "/settings.gd";

		public const float backgroundTileWidth					= 20.48f;
		
		public const float GameButtonSize						= 1.5f;
		public const float GameButtonClickableHeight			= 0.24f;

		public const float OutsidePlatformWidth					= 0.7225f;
		public const float MiddlePlatformWidth					= 1.5325f;

		public const float DestroyBoundaryX 					= 20f;
		
		public const float MaxY 								= 40f;
		
		public const int maxLevelCount 							= 999;
		
		public const int EscapePlatfromLength 					= 30;

		public const float initialRageBarValue 					= 0f;
		
		public const float initialRunBarValue 					= 30f;
		
		public const int initialLifePoints 						= 3;
		
		public const string SaveLevelsPath 						= "Assets/Resources/Levels/Level";
		/// <summary>
		/// Resources.Load paths are relative to a Resources folder, so this is SaveLevelsPath
		/// without its Assets/Resources/ prefix; keep the two in step.
		/// </summary>
		public const string LoadLevelsPath 						= "Levels/Level";
		public const string EndlessLevelsPath 					= "EndlessLevels/Level";
		public const string EndlessSpawnerPath 					= "EndlessLevels/EndlessSpawner";
		public const string EndlessPatternsPath 				= "EndlessLevels/PatternMiddleEndless";
		public const string LoadHeroesPath 						= "HeroStates/HeroState";
		public const string LoadPatternsCollectMeat 			= "PatternsCollectMeat/PatternCollectMeat";
		public const string LoadPatternsFearlessKiller 			= "PatternsFearlessKiller";
		
		public const string saveFileName 						= "/save_state.gd";
		
		public const string LoadVSEnemiesPath 					= "VSEnemies/";
		public const string LoadVSHeroPath 						= "HeroStates/VS_HeroState";
		
		public const string missionsPath						= "XmlData/Missions";

		/* Constants for changing bars */
		public const float distanceRageBarChangeFactor			= 0.05f;
		public const float distanceRunBarChangeFactor			= 0.05f;
		public const float meatPoints							= 10f;


		//tutorials
		public static Vector3 enemyChasingInitialPosition 		= new Vector3(-15f, -2f);
		public static Vector3 enemyChasingCutScene1Init 		= new Vector3(-30f, -2f);
		public static Vector3 enemyEscapingInitialPosition 		= new Vector3(1f, -2f);
		public static Vector3 heroStandardInitialPosition 		= new Vector3(-9.5f, -2.5f);
		public static Vector3 heroEscapeInitialPosition 		= new Vector3(-6f, -2.5f);

		/// <summary>
		/// Mutable, and returned for BoneCollect by both getRageChangeValue and
		/// getChaseBarChangeValue, so changing it changes both bars.
		/// </summary>
		public static float BONE_COLLECT_VALUE					= 5f;
		
		// bonus
		public const float bonusSecondsCount					= 60f;
		public static float[] bonusPrefabTimes					= { 20f, 60f };
		public const float maxTimeBonus							= 1000f;
		
		//level
		private static int[] levelsBonusArray 					= { 100, 100, 100, 100, 150, 150, 300, 400, 500, 
																	600, 600, 700, 800, 900, 1000,
																	1100, 1250, 1500, 1750, 2000, 
																	2250, 2500, 3000, 3500, 4000, 
																	4500, 5000, 6000, 7000, 8000,
																	9000, 10000, 11000, 12000, 13000, 
																	15000, 15000, 15000, 15000, 15000,
																	15000, 15000, 15000, 15000, 50000
																};
		public const float MiddleScoreLimit						= 0.6f;
		public static int perfectLevelReward					= 500;
		
		//abilities
		public const float SlowTimeLength						= 10f;
		public const float SlowTimeRechargeTime					= 15f;
		public const float ToughSkinRechargeTime				= 15f;
		
		// items
		public const int maxLifePoints 							= 10;
		//powerups
		public const int SingleUsePowerUpPrizeInMeats 			= 1000;

		public const float FastFinishedLevelTime 				= 100;

		// collections' objects levels
		public static int[] collectionObjectsLevels 			= { 3, 7, 11, 15, 21, 25, 32, 38, 44 };
		/// <summary>
		/// Nine values, 0 to 8, the same count as collectionObjectsLevels, so each value can serve
		/// as an index into it.
		/// </summary>
		public enum collectionObjects{
			COLLECTION_EGG = 0, 
			COLLECTION_DIAMOND = 1,
			COLLECTION_BIG_BONE = 2,
		COLLECTION_FANG = 3,
		COLLECTION_FEATHER = 4,
		COLLECTION_LEAFS = 5,
		COLLECTION_AMMONITE = 6,
		COLLECTION_SHELL = 7,
		COLLECTION_RUBY = 8,
		}
		
		// power ups probabilities
		public const float magnetProbability 					= 0.01f;
		public const float scoreBoosterProbability 				= 0.01f;
		public const float fearlessKillerProbability 			= 0.01f;
		public const float unbeatableSprinterProbability 		= 0.01f;
		
		// items probabilities
		public const float lifePointProbability 				= 0.02f;
		
		// boosters baseDuration
		public const float boostersBaseDuration					= 6f;
		public const float indestructibilityDuration			= 15f;
		
		// ADs
		public const float timeBetweenAds						= 1f;
		
		// STRINGS TO TIME:S
		public static string TimeToString(float time){
			// The time is rounded to whole seconds, then minutes are floored and seconds take two
			// digits. For example, 125.4 gives "2:05" and 59.6 gives "1:00".
			time = Mathf.Round(time);
			// bonusSecondsCount is 60 and is reused here as seconds per minute, so changing it
			// also changes this format.
			return string.Format("{0:0}:{1:00}", Mathf.Floor(time/bonusSecondsCount), time % bonusSecondsCount);
		}
		
		// GET values
		public static int GetLevelFinishedMeatsBonus(int levelNumber){
			// levelsBonusArray has 45 entries for levels 1 to 45, so level 1 reads index 0 and
			// gives 100, and level 45 gives 50000. Level 0, a negative level, or level 46 and up
			// logs a warning and falls back to 100.
			if(levelNumber > 0 && levelsBonusArray.Length>=levelNumber){
				return levelsBonusArray[levelNumber - 1];
			}else{
				Debug.LogWarning("Wrong level number");
				return 100;
			}
		}
		// Changing factor
		public static float getRageChangeValue(string tag)
		{
			// Unknown tags log an error and return 0, the same value Swamp gets here, so a missing
			// tag only shows in the log.
			switch (tag)
			{
			case "BoneCollect":
				return Constants.BONE_COLLECT_VALUE;
			case "Ptero":
				return -5;
			case "Stone":
				return -5;
			case "Thorns":
				return -5;
			case "BoneTunnel":
				return -5;
			case "Geiser":
				return -2;
			case "LavaGeiser":
				return -50;
			case "LavaStone":
				return -50;
			case "Swamp":
				return 0;
			default:
				Debug.LogError (tag + " not found in list of objects");
				return 0;
			}
		}

		/// <summary>
		/// Same tags as getRageChangeValue, but Geiser costs -5 instead of -2 and Swamp costs -2
		/// instead of 0.
		/// </summary>
		public static float getChaseBarChangeValue(string tag)
		{
			switch (tag)
			{
			case "BoneCollect":
				return Constants.BONE_COLLECT_VALUE;
			case "Ptero":
				return -5;
			case "Stone":
				return -5;
			case "Thorns":
				return -5;
			case "BoneTunnel":
				return -5;
			case "Geiser":
				return -5;
			case "LavaGeiser":
				return -50;
			case "LavaStone":
				return -50;
			case "Swamp":
				return -2;
			default:
				Debug.LogError (tag + " not found in list of objects");
				return 0;
			}
		}
		// MUSIC
		private static float[] musicMarkers1 					= { 0.0f, 16.251f, 31.232f, 48.715f, 69.1f, 90.0f, 140.2f, 130f, 150f };
		private static float[] musicMarkers2 					= { 0.0f, 10.56f, 17.632f, 24.68f, 33.504f, 37.4f, 47.623f, 61.776f, 68.805f, 75.923f };
		public static float GetRandomSoundMarkerTime(SoundNames soundName){
			switch(soundName){
			case SoundNames.menuMusic_1:
				// The int overload of Random.Range excludes its upper bound, so the index is
				// already 0 to Length-1 and the modulo leaves it unchanged.
				return musicMarkers1[UnityEngine.Random.Range(0, musicMarkers1.Length)%musicMarkers1.Length];
			case SoundNames.runnerSceneMusic_1:
				return musicMarkers2[UnityEngine.Random.Range(0, musicMarkers2.Length)%musicMarkers2.Length];
			default:
				// Any other sound gets 0, so it starts from the beginning.
				return 0f;
			}
		}
		
	}
}
