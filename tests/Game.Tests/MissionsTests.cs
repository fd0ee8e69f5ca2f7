// Missions: assignment (MissionsData), progress, reward and failure through MissionsManager's events.
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionsTests : World
{
	static MissionsData Missions(GameManagerScript gm)
	{
		// The manager is set up before its model is read; the same model object is checked after
		// later events and restarts and is expected to reflect them.
		gm.InitMissionsManager();
		return gm.GetComponent<MissionsManager>().MissionsModel;
	}

	static Mission ById(MissionsData model, int id)
	{
		// Single fails unless exactly one mission across the nested lists has the id.
		return model.missionsArray.SelectMany(l => l).Single(m => m.id == id);
	}

	static int[] ActiveIds(MissionsData model)
	{
		return model.activeMissions.Select(m => m.id).ToArray();
	}

	// The main menu makes the game manager and shows the missions.
	static GameManagerScript StartMenu()
	{
		Engine.LoadScene("MainMenuScene");
		// The scene runs for 0.5 s before Instance is read, so the menu's game manager is there.
		Engine.RunSeconds(0.5f);
		return GameManagerScript.Instance;
	}

	[Fact]
	public void Three_missions_with_distinct_targets_lowest_difficulty_first_and_refilled()
	{
		// Each spec gives id, difficulty, target, finish condition and goal, plus a limit in
		// seconds for givenTime; ids 1, 3 and 4 start as one mission per target, the easiest
		// first.
		UseMissions("1 1 meat none 5", "2 1 meat none 50", "3 1 distance none 500", "4 2 score none 100", "5 2 winVS none 1");
		GameManagerScript gm = StartMenu();
		MissionsData model = Missions(gm);
		Assert.Equal(new[] { 1, 3, 4 }, ActiveIds(model));
		Assert.All(model.activeMissions, m => Assert.Equal(Mission.MissionStates.active, m.MissionState));

		for (int i = 0; i < 5; i++) gm.heroGameState.collectMeats();
		// Mission 1 finishes at the fifth meat, but its slot is only cleared at the restart, where
		// meat mission 2 fills it and goes last.
		Assert.Equal(Mission.MissionStates.finished, ById(model, 1).MissionState);
		gm.EventRestartGame();
		Assert.Equal(Mission.MissionStates.disabled, ById(model, 1).MissionState);
		Assert.Equal(new[] { 3, 4, 2 }, ActiveIds(model));
	}

	[Theory]
	[InlineData(1, 100)]
	[InlineData(9, 1000)]
	public void Finishing_a_mission_pays_its_difficultys_meat_and_saves(int difficulty, int reward)
	{
		UseMissions("1 1 meat none 50", "2 1 distance none 500", "3 " + difficulty + " winVS none 2");
		GameManagerScript gm = StartMenu();
		MissionsData model = Missions(gm);
		HeroGameState hero = gm.heroGameState;

		hero.AddVsEnemiesKilled();
		// Progress 1 of 2 pays nothing; the whole reward, 100 at difficulty 1 and 1000 at 9, comes
		// with the second kill.
		Assert.Equal(1f, ById(model, 3).ProgressValue);
		Assert.Equal(0, hero.currentMeatsCollected);
		hero.AddVsEnemiesKilled();
		Assert.Equal(reward, hero.currentMeatsCollected);

		// The finished state is already in what was saved under missions, with no restart in
		// between.
		MissionsData saved = PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load("missions").missionData;
		Assert.Equal(Mission.MissionStates.finished, ById(saved, 3).MissionState);
	}

	[Fact]
	public void A_collision_fails_a_no_collision_mission_until_the_restart_resets_it()
	{
		UseMissions("1 1 eatSmallDino noCollision 3", "2 1 meat none 50", "3 1 distance none 500");
		GameManagerScript gm = StartMenu();
		Mission mission = ById(Missions(gm), 1);
		HeroGameState hero = gm.heroGameState;
		hero.ResetLevel();
		gm.EventEatSmallDino();
		gm.EventEatSmallDino();
		hero.AddSlotIndestructibility(1);
		hero.SetIndestructibility(true);
		hero.GetHit("Stone");
		Assert.Equal(Mission.MissionStates.active, mission.MissionState);

		hero.SetIndestructibility(false);
		hero.GetHit("Stone");
		gm.EventEatSmallDino();
		// The earlier hit, taken while indestructible, left the mission active; the unprotected
		// hit fails it, and the third eat no longer counts, so progress stays at 2.
		Assert.Equal(Mission.MissionStates.failed, mission.MissionState);
		Assert.Equal(2f, mission.ProgressValue);

		gm.EventRestartGame();
		// The restart sets the failed mission back to active at 0; three eats then finish it and
		// pay 100.
		Assert.Equal(Mission.MissionStates.active, mission.MissionState);
		Assert.Equal(0f, mission.ProgressValue);
		for (int i = 0; i < 3; i++) gm.EventEatSmallDino();
		Assert.Equal(Mission.MissionStates.finished, mission.MissionState);
		Assert.Equal(100, hero.currentMeatsCollected);
	}

	[Fact]
	public void A_given_time_mission_fails_once_the_level_time_passes_it()
	{
		UseMissions("1 1 meat givenTime 10 3", "2 1 distance none 500", "3 1 score none 100");
		GameManagerScript gm = StartMenu();
		Mission mission = ById(Missions(gm), 1);
		HeroGameState hero = gm.heroGameState;
		hero.collectMeats();
		Engine.RunSeconds(2.5f);
		// At 2.5 s the mission is still inside its 3 s limit.
		Assert.Equal(Mission.MissionStates.active, mission.MissionState);

		Engine.RunSeconds(1.5f);
		hero.collectMeats();
		// At 4 s the limit has passed, so it has failed and the second meat isn't counted.
		Assert.Equal(Mission.MissionStates.failed, mission.MissionState);
		Assert.Equal(1f, mission.ProgressValue);

		gm.EventRestartGame();
		Assert.Equal(Mission.MissionStates.active, mission.MissionState);
		Assert.Equal(0f, mission.ProgressValue);
	}

	// The other mission of the same finish condition keeps the time limit or collision check running.
	[Theory]
	[InlineData("givenTime")]
	[InlineData("noCollision")]
	public void A_finished_mission_stays_finished_when_the_time_limit_passes_or_the_hero_is_hit(string condition)
	{
		UseMissions("1 1 meat " + condition + " 1 3", "2 1 score " + condition + " 100 10", "3 1 distance none 500");
		GameManagerScript gm = StartMenu();
		MissionsData model = Missions(gm);
		HeroGameState hero = gm.heroGameState;
		hero.ResetLevel();
		// One meat meets mission 1's goal of 1 at once; with givenTime, the 4 s run then passes
		// its 3 s limit but not mission 2's 10 s, and the hit follows.
		hero.collectMeats();
		Engine.RunSeconds(4f);
		hero.GetHit("Stone");
		Assert.Equal(Mission.MissionStates.finished, ById(model, 1).MissionState);
	}

	[Fact]
	public void Distance_missions_count_the_distance_run()
	{
		UseMissions("1 1 distance none 500", "2 1 meat none 50", "3 1 score none 100");
		GameManagerScript gm = StartMenu();
		Mission mission = ById(Missions(gm), 1);
		gm.heroGameState.AddDistance(300f, 0f);
		Engine.RunSeconds(2.1f);
		// Progress is read after 2.1 s of engine time; 2 s more must leave it at 300, so the
		// distance is counted once, not on every update.
		Assert.Equal(300f, mission.ProgressValue);
		Engine.RunSeconds(2f);
		Assert.Equal(300f, mission.ProgressValue);
		Assert.Equal(Mission.MissionStates.active, mission.MissionState);
	}

	// Every level-1 target is taken at the second restart, so the first mission comes back beside
	// another meat mission.
	[Fact]
	public void A_finished_meat_mission_pays_once_while_another_meat_mission_is_active()
	{
		UseMissions("1 1 meat singleRun 5", "2 1 winVS none 1", "3 1 score none 100", "4 2 meat none 50");
		GameManagerScript gm = StartMenu();
		MissionsData model = Missions(gm);
		HeroGameState hero = gm.heroGameState;
		for (int i = 0; i < 5; i++) hero.collectMeats();
		gm.EventRestartGame();
		hero.AddVsEnemiesKilled();
		gm.EventRestartGame();
		// Active ids go 1, 2, 3 at start, then 2, 3, 4 after the first restart; winVS mission 2
		// then finishes, and at the second restart its slot goes to 1.
		Assert.Equal(new[] { 3, 4, 1 }, ActiveIds(model));

		int meats = hero.currentMeatsCollected;
		for (int i = 0; i < 6; i++) hero.collectMeats();
		Assert.Equal(Mission.MissionStates.finished, ById(model, 1).MissionState);
		// Each meat adds 1, and finishing mission 1 (goal 5) adds 100 once; mission 4's goal of 50
		// is still unmet.
		Assert.Equal(meats + 6 + 100, hero.currentMeatsCollected);
	}

	// Mission 1 finishes and mission 4 takes the distance slot; with every level-1 target taken,
	// mission 1 comes back beside it after the second restart.
	[Fact]
	public void Two_distance_missions_count_the_distance_run_since_each_became_active()
	{
		UseMissions("1 1 distance singleRun 100", "2 1 meat none 50", "3 1 winVS none 1", "4 2 distance none 1000");
		GameManagerScript gm = StartMenu();
		MissionsData model = Missions(gm);
		HeroGameState hero = gm.heroGameState;
		hero.AddDistance(100f, 0f);
		Engine.RunSeconds(2.1f);
		gm.EventRestartGame();
		hero.AddDistance(200f, 0f);
		Engine.RunSeconds(2.1f);
		hero.AddVsEnemiesKilled();
		gm.EventRestartGame();
		Assert.Equal(new[] { 2, 4, 1 }, ActiveIds(model));

		hero.AddDistance(60f, 0f);
		Engine.RunSeconds(2.1f);
		// Mission 1 counts only the 60 run since it came back, not the 100 it finished on nor the
		// 200 run while it was away.
		Assert.Equal(60f, ById(model, 1).ProgressValue);
		hero.AddDistance(60f, 0f);
		Engine.RunSeconds(2.1f);
		Assert.Equal(Mission.MissionStates.finished, ById(model, 1).MissionState);
		int meats = hero.currentMeatsCollected;
		// Running on after mission 1 has finished must not pay its reward again.
		Engine.RunSeconds(4.1f);
		Assert.Equal(meats, hero.currentMeatsCollected);
		// Mission 4 has counted 200 + 60 + 60 = 320 since it took the slot at the first restart,
		// leaving out the first 100.
		Assert.Equal(320f, ById(model, 4).ProgressValue);
	}
}
