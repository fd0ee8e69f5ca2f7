// Saves: a game manager started after a restart of the app finds what the first one saved.
using System.Linq;
using UnityEngine;
using DinoRunner;
using Xunit;

public class SaveLoadTests : World
{
	[Fact]
	public void Hero_levels_and_settings_survive_a_restart()
	{
		// Everything set on this first manager before SaveGame and SaveSettings is what the second
		// manager must read back after Restart.
		GameManagerScript first = StartGame();
		HeroGameState hero = first.heroGameState;
		// The assertions expect Win with time 40 to finish level 0: levelMeatsCollected reads 0
		// afterwards, while the 3 meats stay in currentMeatsCollected.
		hero.ResetLevel();
		for (int i = 0; i < 3; i++) hero.collectMeats();
		hero.Win(40f);
		Settings s = first.settings;
		s.MusicVolume = 0.25f;
		s.EffectsVolume = 0.75f;
		s.VibrationsEnabled = true;
		s.CameraShakeEnabled = false;
		s.isAdsButtonTutorialShow = true;
		s.controlsMode = Settings.ControlsModes.ScreenClick;
		// Hero state and settings are saved by separate calls, and the asserts below check both,
		// so dropping either call fails the test.
		first.SaveGame();
		first.SaveSettings();

		Restart();
		GameManagerScript second = StartGame();
		// NotSame shows the values below come from storage and not from the same live object.
		Assert.NotSame(first, second);
		HeroGameState loaded = second.heroGameState;
		Assert.Equal(3, loaded.currentMeatsCollected);
		Assert.Equal(0, loaded.levelMeatsCollected);
		Assert.Equal(1, loaded.levelsFinished);
		// StartGame ran twice in this test, so the counter is expected at 2.
		Assert.Equal(2, loaded.gameStartsCounter);
		GameLevel[] levels = second.gameLevels.gameLevelsArray;
		// Finishing level 0 is expected to unlock only level 1; level 2 stays locked.
		Assert.Equal(LevelStatuses.Completed, levels[0].LevelStatus);
		Assert.Equal(1030f, levels[0].bestScore);
		Assert.Equal(40f, levels[0].bestTime);
		Assert.Equal(45f, levels[0].timeLimit);
		Assert.Equal(LevelStatuses.Unlocked, levels[1].LevelStatus);
		Assert.Equal(LevelStatuses.Locked, levels[2].LevelStatus);
		Settings t = second.settings;
		Assert.Equal((0.25f, 0.75f, true, false, true, Settings.ControlsModes.ScreenClick),
			(t.MusicVolume, t.EffectsVolume, t.VibrationsEnabled, t.CameraShakeEnabled, t.isAdsButtonTutorialShow, t.controlsMode));
	}

	[Fact]
	public void Missions_and_their_progress_survive_a_restart()
	{
		GameManagerScript first = StartGame();
		// The missions manager is started by hand on each manager before its model is read.
		first.InitMissionsManager();
		MissionsData model = first.GetComponent<MissionsManager>().MissionsModel;
		for (int i = 0; i < 7; i++) first.heroGameState.collectMeats();
		float[] progress = model.activeMissions.Select(m => m.ProgressValue).ToArray();
		// At least one active mission must count the 7 meats as progress 7, so the saved progress
		// differs from a fresh start.
		Assert.Contains(7f, progress);
		first.SaveMission();

		Restart();
		GameManagerScript second = StartGame();
		second.InitMissionsManager();
		MissionsData loaded = second.GetComponent<MissionsManager>().MissionsModel;
		// Ids and progress are compared position by position, so the loaded missions must come
		// back in the same order.
		Assert.Equal(model.activeMissions.Select(m => m.id), loaded.activeMissions.Select(m => m.id));
		Assert.Equal(progress, loaded.activeMissions.Select(m => m.ProgressValue));
		Assert.All(loaded.activeMissions, m => Assert.Equal(Mission.MissionStates.active, m.MissionState));
	}
}
