// The hero's bars, hits, win scoring and unlocks (HeroGameState), and the level bonus table.
using System.Linq;
using DinoRunner;
using Xunit;
using State = DinoRunner.Model.GameStates;

public class HeroRulesTests : World
{
	/// <summary>
	/// Model.GAME_STATE is static, so it is set before the hero is built and reset; a test that
	/// doesn't use Runner sees whatever mode the last one left.
	/// </summary>
	static HeroGameState Runner(State mode)
	{
		Model.GAME_STATE = mode;
		HeroGameState hero = new HeroGameState();
		hero.ResetLevel();
		return hero;
	}

	/// <summary>
	/// By the rows, distance fills the rage bar only in Standard and Endless (100 gives 5) and the
	/// run bar only in a chase, where 100 at speed 9 reads 35 and 20 at speed 8 reads 20; VS leaves
	/// 0 and 30.
	/// </summary>
	[Theory]
	[InlineData(State.State_Standard, 0f, 100f, 5f, 30f)]
	[InlineData(State.State_Endless, 0f, 100f, 5f, 30f)]
	[InlineData(State.State_VS, 9f, 100f, 0f, 30f)]
	[InlineData(State.State_Chase, 9f, 100f, 0f, 35f)]
	[InlineData(State.State_Chase, 8f, 20f, 0f, 20f)]
	public void Distance_fills_the_bar_of_the_mode(State mode, float speed, float distance, float rage, float run)
	{
		HeroGameState hero = Runner(mode);
		hero.AddDistance(distance, speed);
		Assert.Equal(rage, hero.rageBarValue, 3);
		Assert.Equal(run, hero.runBarValue, 3);
		Assert.Equal(distance, hero.currentDistance);
		Assert.Equal(distance, hero.totalDistance);
	}

	/// <summary>
	/// BoneCollect gives 5 rage in Standard and Endless, none when collectPattern is set, and a run
	/// bar of 35 in a chase, never costing one of the 3 lives.
	/// </summary>
	[Theory]
	[InlineData(State.State_Standard, false, 5f, 30f)]
	[InlineData(State.State_Endless, false, 5f, 30f)]
	[InlineData(State.State_Chase, false, 0f, 35f)]
	[InlineData(State.State_Standard, true, 0f, 30f)]
	public void A_bone_feeds_the_bar_and_costs_no_life(State mode, bool collectPattern, float rage, float run)
	{
		HeroGameState hero = Runner(mode);
		hero.collectPattern = collectPattern;
		hero.GetHit("BoneCollect");
		Assert.Equal(rage, hero.rageBarValue);
		Assert.Equal(run, hero.runBarValue);
		Assert.Equal(3, hero.currentLifePoints);
	}

	/// <summary>
	/// Each row loses one of 3 lives with no rage; the run bar reads 30 in Standard, 28 after Swamp
	/// in a chase and 25 after Geiser in Escape.
	/// </summary>
	[Theory]
	[InlineData(State.State_Standard, "Stone", 30f)]
	[InlineData(State.State_Chase, "Swamp", 28f)]
	[InlineData(State.State_Escape, "Geiser", 25f)]
	public void A_hit_costs_a_life_and_in_a_chase_the_tags_run_bar_value(State mode, string tag, float run)
	{
		HeroGameState hero = Runner(mode);
		hero.GetHit(tag);
		Assert.Equal(2, hero.currentLifePoints);
		Assert.Equal(run, hero.runBarValue);
		Assert.Equal(0f, hero.rageBarValue);
	}

	[Theory]
	[InlineData(null, false, 3, true)]
	[InlineData("BoneCollect", false, 3, true)]
	[InlineData("Stone", true, 3, false)]
	[InlineData("Stone", false, 2, false)]
	public void Any_hit_spoils_the_perfect_level_even_when_indestructibility_absorbs_it(string tag, bool indestructible, int lives, bool perfect)
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		hero.ResetLevel();
		// While indestructible, the Stone hit keeps all 3 lives, yet the level still isn't
		// perfect.
		if (indestructible)
		{
			hero.AddSlotIndestructibility(1);
			hero.SetIndestructibility(true);
		}
		if (tag != null) hero.GetHit(tag);
		// Win(30f) finishes level 1, so the flag shows on the ScoreInfo, on level 1's entry at
		// index 0 and in perfectLevels.
		ScoreInfo info = hero.Win(30f);
		Assert.Equal(lives, hero.currentLifePoints);
		Assert.Equal(perfect, info.perfect);
		Assert.Equal(perfect, gm.gameLevels.gameLevelsArray[0].perfectLevel);
		Assert.Equal(perfect ? 1 : 0, hero.perfectLevels);
	}

	/// <summary>
	/// By the rows, a first win grants 3 double jumps at level 3, 3 tough skins at 6, a new dino, a
	/// fourth life and 3 slow motions at 9, a fourth life at 45, and nothing at 1.
	/// </summary>
	[Theory]
	[InlineData(1, false, 3, 0, 0, 0)]
	[InlineData(3, false, 3, 3, 0, 0)]
	[InlineData(6, false, 3, 0, 3, 0)]
	[InlineData(9, true, 4, 0, 0, 3)]
	[InlineData(45, false, 4, 0, 0, 0)]
	public void First_completion_counts_the_level_and_grants_its_unlocks(int level, bool newDino, int initialLives, int doubleJumps, int toughSkins, int slowMotions)
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		stagesEnum stage = gm.openStage;
		GameLevel[] levels = gm.gameLevels.gameLevelsArray;
		GameManagerScript.CurrentLevelNumber = level;
		hero.ResetLevel();

		Assert.True(hero.Win(30f).completed);
		Assert.Equal(1, hero.levelsFinished);
		Assert.Equal(LevelStatuses.Completed, levels[level - 1].LevelStatus);
		// Levels count from 1 and the array from 0, so levels[level] is the next level; 45 has
		// none to check.
		if (level < 45) Assert.Equal(LevelStatuses.Unlocked, levels[level].LevelStatus);
		Assert.Equal(newDino, hero.newDinoUnlocked);
		Assert.Equal(newDino ? stage + 1 : stage, gm.openStage);
		Assert.Equal(initialLives, hero.initialLifePoints);
		Assert.Equal(new[] { doubleJumps, toughSkins, slowMotions }, new[] { hero.doubleJumpCount, hero.toughSkinCount, hero.timeSlowCount });
		Assert.Equal(new[] { doubleJumps, toughSkins, slowMotions }.Select(n => n > 0 ? HeroGameState.PowerUpState.limited : HeroGameState.PowerUpState.off),
			new[] { hero.doubleJumpState, hero.toughSkinState, hero.timeSlowState });
	}

	[Fact]
	public void A_second_win_of_a_level_grants_nothing_again()
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		// Time slow is enabled before level 9 is won, so it ends unlimited with a count of 0, not
		// the limited 3 that level 9 grants in the test above.
		hero.enableTimeSlow();
		GameManagerScript.CurrentLevelNumber = 9;
		hero.ResetLevel();
		hero.Win(30f);
		hero.ResetLevel();
		ScoreInfo again = hero.Win(30f);

		Assert.False(again.completed);
		Assert.False(again.perfect);
		Assert.Equal(1, hero.levelsFinished);
		Assert.Equal(1, hero.perfectLevels);
		Assert.Equal(4, hero.initialLifePoints);
		Assert.Equal(stagesEnum.none + 1, gm.openStage);
		Assert.Equal(HeroGameState.PowerUpState.unlimited, hero.timeSlowState);
		Assert.Equal(0, hero.timeSlowCount);
	}

	// Level 1: time limit 45 s, score limit 1500 (Resources/LevelLimits.txt); a meat scores 10.
	[Theory]
	[InlineData(50, 45f, 1500f, 3)]
	[InlineData(41, 75f, 910f, 2)]
	[InlineData(0, 60f, 750f, 1)]
	[InlineData(0, 105f, 0f, 1)]
	public void Time_bonus_and_teeth_by_the_score_limit(int meats, float time, float score, int teeth)
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		hero.ResetLevel();
		for (int i = 0; i < meats; i++) hero.collectMeats();
		// The rows fit 10 per meat plus a time bonus of 1000 at the 45 s limit, falling 250 every
		// 15 s to 0 at 105 s: 50 meats at 45 s give 500 + 1000 and 41 at 75 s give 410 + 500.
		ScoreInfo info = hero.Win(time);
		GameLevel level = gm.gameLevels.gameLevelsArray[0];

		Assert.Equal(score, hero.currentScore, 2);
		Assert.Equal(teeth, info.progress);
		Assert.Equal(score > 0, info.bestScore);
		// A score of 0 still reports 1 tooth, but no best score, and the level's stored progress
		// stays 0.
		Assert.Equal(score > 0 ? teeth : 0, (int)level.levelProgress);
	}

	[Fact]
	public void A_lower_score_keeps_the_stored_teeth_and_best_score()
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		hero.ResetLevel();
		for (int i = 0; i < 50; i++) hero.collectMeats();
		hero.Win(45f);
		// With no meat, the replay scores below the stored 1500 and earns 2 teeth, which change
		// neither the stored ThreeCanine nor the best score.
		hero.ResetLevel();
		ScoreInfo replay = hero.Win(45f);
		GameLevel level = gm.gameLevels.gameLevelsArray[0];

		Assert.Equal(2, replay.progress);
		Assert.False(replay.bestScore);
		Assert.Equal(LevelProgress.ThreeCanine, level.levelProgress);
		Assert.Equal(1500f, level.bestScore);
	}

	/// <summary>
	/// A row lists wins of level 1 in order: exactly 100 s isn't fast, two fast wins count once,
	/// and bestTime keeps the smallest time.
	/// </summary>
	[Theory]
	[InlineData(1, 50f)]
	[InlineData(0, 100f)]
	[InlineData(1, 120f, 50f)]
	[InlineData(1, 50f, 40f)]
	public void A_fast_finish_under_100_s_counts_once_per_level(int fast, params float[] times)
	{
		GameManagerScript gm = StartGame();
		HeroGameState hero = gm.heroGameState;
		foreach (float t in times)
		{
			hero.ResetLevel();
			hero.Win(t);
		}
		Assert.Equal(fast, hero.fastFinishedLevels);
		Assert.Equal(times.Min(), gm.gameLevels.gameLevelsArray[0].bestTime);
	}

	// The reward popup of a won level credits the level's bonus (Constants table) and the perfect bonus.
	[Theory]
	[InlineData(1, true, false, 100)]
	[InlineData(45, true, true, 50500)]
	[InlineData(9, false, true, 500)]
	[InlineData(9, false, false, 0)]
	public void The_win_reward_credits_the_level_bonus_and_the_perfect_bonus(int level, bool completed, bool perfect, int meat)
	{
		HeroGameState hero = StartGame().heroGameState;
		GameManagerScript.CurrentLevelNumber = level;
		// As WinLevelReward is a component type, the stub Resources gives the registered prefab's
		// WinLevelReward, or a blank GameObject holding a new one.
		WinLevelReward reward = (WinLevelReward)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<WinLevelReward>("WinLevelReward"));
		reward.ShowReward(completed, perfect, true);
		// The rows put the perfect bonus at 500 (level 9), level 1's bonus at 100 and level 45's
		// at 50000.
		Assert.Equal(meat, hero.currentMeatsCollected);
	}
}
