// The hero's rules where they reach the runner (RunnerScene): a full bar wins the level, a deadly
// hit or a fall ends the run, a charged tough skin (charged by the runner) absorbs a hit, the hero stands on
// the plain platforms and passes through the GUI; the game-over dialog shows the run's score, an eaten small dino
// shows pooled effects, a new dino state restarts the roar and blink cycles, the touch zones follow the
// level's button mode, and a background pterodactyl crosses the screen and respawns.
using System.Linq;
using System.Reflection;
using UnityEngine;
using DinoRunner;
using Xunit;

public class RunnerTests : World
{
	// A returning player (controls tutorial seen) starts a level from the menu.
	static HeroGameState Play(int level = 1)
	{
		HeroGameState hero = StartGame().heroGameState;
		hero.tutorialNewControlsDisplayed = true;
		GameManagerScript.CurrentLevelNumber = level;
		Engine.LoadScene("RunnerScene");
		Engine.RunSeconds(0.5f);
		Assert.Equal(HeroGameState.HeroStates.alive, hero.currentState);
		return hero;
	}

	// A VS enemy met on the way, its fight's scene, then the level again as a won fight returns to it: the win
	// dialog's time is the level's time, with the fight's seconds left out once.
	[Fact]
	public void A_level_won_after_a_VS_fight_shows_the_level_time_without_the_fight()
	{
		HeroGameState hero = Play();
		ObjectPool.findPrefabByName("VSEnemy1").Spawn(Object.FindObjectOfType<CharacterBehaviourScript>().transform.position);
		Engine.RunSeconds(3f);
		Assert.Equal("VSScene", Application.loadedLevelName);
		Engine.RunSeconds(10f);
		Engine.LoadScene("RunnerScene");
		Engine.RunSeconds(0.5f);
		for (int i = 0; i < 20; i++) hero.GetHit("BoneCollect");
		Engine.RunSeconds(12f);
		Assert.NotNull(GameObject.Find("WinDialog"));
		Assert.Equal(RunnerGameController.LevelTime(), RunnerGameController.LevelWinTime(), 2);
	}

	// Bones fill the rage bar (level 1, standard) or the run bar (level 7, escape); the reward is the
	// level's bonus and 500 for a perfect level.
	[Theory]
	[InlineData(1, 20, false, 600)]
	[InlineData(7, 15, false, 800)]
	[InlineData(1, 20, true, 100)]
	public void A_full_bar_wins_the_level_and_credits_its_rewards(int level, int bones, bool hit, int reward)
	{
		HeroGameState hero = Play(level);
		if (hit) hero.GetHit("Stone");
		for (int i = 0; i < bones; i++) hero.GetHit("BoneCollect");
		Assert.Equal(HeroGameState.HeroStates.win, hero.currentState);
		Engine.RunSeconds(12f);

		Assert.Equal(reward, hero.currentMeatsCollected - hero.levelMeatsCollected);
		Restart();
		GameManagerScript saved = StartGame();
		Assert.Equal(1, saved.heroGameState.levelsFinished);
		Assert.Equal(LevelStatuses.Completed, saved.gameLevels.gameLevelsArray[level - 1].LevelStatus);
	}

	[Theory]
	[InlineData("LavaStone")]
	[InlineData("PoisonedBushes")]
	public void Lava_and_poisoned_bushes_take_all_lives(string tag)
	{
		HeroGameState hero = Play();
		hero.GetHit(tag);
		Assert.Equal(0, hero.currentLifePoints);
		Assert.Equal(HeroGameState.HeroStates.dead, hero.currentState);
		Assert.Equal(1f, hero.levelDeaths);
		// The revive dialog goes on to the game-over dialog, which counts up to the run's score of 0.
		Engine.RunSeconds(8f);
		Assert.Equal("Score 0", GameObject.Find("GameOverDialog").GetComponent<ScoreDialogScript>().scoreText.Text);
	}

	// The hero put just below the height at which a fall is lost.
	static void Fall()
	{
		CharacterBehaviourScript runner = Object.FindObjectOfType<CharacterBehaviourScript>();
		runner.transform.position = new Vector3(runner.transform.position.x, runner.fallDeathY - 1f, 0f);
	}

	// On a boss level the full bar sends the boss; a fall before it still ends the run.
	[Fact]
	public void A_fall_after_the_bar_is_full_ends_the_run()
	{
		HeroGameState hero = Play(9);
		while (hero.currentState != HeroGameState.HeroStates.win) hero.GetHit("BoneCollect");
		Fall();
		Engine.RunSeconds(0.1f);
		Assert.Equal(HeroGameState.HeroStates.dead, hero.currentState);
	}

	// Once a story level's win is recorded, the hero may fall past the end platform: the win dialog still comes.
	[Fact]
	public void A_fall_after_the_win_is_recorded_leaves_the_level_won()
	{
		HeroGameState hero = Play();
		for (int i = 0; i < 20; i++) hero.GetHit("BoneCollect");
		for (int i = 0; i < 100 && hero.levelsFinished == 0; i++) Engine.RunSeconds(0.2f);
		Fall();
		Engine.RunSeconds(5f);
		Assert.Equal(HeroGameState.HeroStates.win, hero.currentState);
		Assert.NotNull(GameObject.Find("WinDialog"));
		Assert.Null(GameObject.Find("ResurrectionDialog"));
	}

	// A pooled small dino eaten, recycled, re-enabled and eaten again: each eat shows an eat effect
	// from the pool.
	[Fact]
	public void A_small_dino_eaten_twice_takes_both_eat_effects_from_the_pool()
	{
		Play();
		GameObject prefab = ObjectPool.findPrefabByName("SmallDino");
		MethodInfo eat = typeof(EnemyRunnerController).GetMethod("GetHit", BindingFlags.NonPublic | BindingFlags.Instance);
		GameObject dino = prefab.Spawn(Vector3.zero);
		eat.Invoke(dino.GetComponent<EnemyRunnerController>(), null);
		dino.Recycle();
		eat.Invoke(prefab.Spawn(Vector3.zero).GetComponent<EnemyRunnerController>(), null);
		Assert.Equal(2, Camera.main.GetComponentsInChildren<RecyclerScript>().Count(r => r.name == "EatEnemyEffect(Clone)"));
	}

	// A new dino state (endless mode) runs one roar and one blink cycle, from the change on: the old
	// state's blink, due 5 s after the start, no longer comes.
	[Fact]
	public void A_new_dino_state_restarts_the_roar_and_blink_cycles()
	{
		Play();
		Engine.RunSeconds(2f);
		PlatformerMultipleCharacter2D character = Object.FindObjectOfType<PlatformerMultipleCharacter2D>();
		character.LoadHeroState(2);
		Engine.RunSeconds(3f);
		Assert.Equal(HeroGameState.HeroStates.alive, GameManagerScript.Instance.heroGameState.currentState);
		Assert.False(character.transform.Find("CurrentCharacter").GetComponent<Animator>().GetBool("Blink"));
	}

	// A level's button mode limits the touch zones as it limits the keys: the attack zone (right edge)
	// attacks in mode all only.
	[Theory]
	[InlineData(SpawnerManager.activeButtonsModes.all, true)]
	[InlineData(SpawnerManager.activeButtonsModes.three, false)]
	public void The_attack_zone_follows_the_levels_button_mode(SpawnerManager.activeButtonsModes mode, bool attacks)
	{
		Play();
		Object.FindObjectOfType<SpawnerManager>().activeButtonsMode = mode;
		Platformer2DUserControl control = Object.FindObjectOfType<Platformer2DUserControl>();
		control.enabled = false;
		control.enabled = true;
		Engine.RunSeconds(0.1f);
		Engine.Tap(new Vector2(1250f, 360f));
		Engine.RunSeconds(0.1f);
		Assert.Equal(attacks, control.transform.Find("CurrentCharacter").GetComponent<Animator>().GetBool("Attack"));
	}

	// A background pterodactyl under the camera crosses the screen as the hero runs, and comes back
	// from behind with a new size.
	[Fact]
	public void A_background_pterodactyl_crosses_the_screen_and_respawns()
	{
		Play();
		GameObject bird = new GameObject("Pterodactyl");
		bird.transform.parent = Camera.main.transform;
		bird.transform.localScale = new Vector3(2f, 2f, 1f);
		bird.AddComponent<Animator>();
		bird.AddComponent<PterodactylBackground>();
		Engine.RunSeconds(3f);
		Assert.True(bird.transform.localScale.x <= 1.3f);
	}

	[Fact]
	public void A_charged_tough_skin_absorbs_one_hit()
	{
		HeroGameState hero = Play();
		hero.hitsToAvoid = 1;
		hero.GetHit("Stone");
		Assert.Equal(3, hero.currentLifePoints);
		hero.GetHit("Stone");
		Assert.Equal(2, hero.currentLifePoints);
	}

	// The hero set down just above an object, for a few frames.
	static PlatformerCharacter2D SetDown(float x, float top)
	{
		PlatformerCharacter2D hero = Object.FindObjectOfType<PlatformerCharacter2D>();
		Transform foot = hero.GetComponentInChildren<CircleCollider2D>().transform;
		hero.transform.position += new Vector3(x - foot.position.x, top + 0.1f - foot.position.y, 0f);
		hero.rigBody.velocity = Vector2.zero;
		Engine.RunSeconds(0.1f);
		return hero;
	}

	[Fact]
	public void The_hero_stands_on_a_plain_platform_and_falls_through_the_GUI()
	{
		Play();
		Engine.RunSeconds(1f);
		// A plain platform piece (a pooled one, solid, one piece wide): the hero's ground check finds it.
		Bounds piece = System.Array.Find(Object.FindObjectsOfType<BoxCollider2D>(), c => !c.isTrigger && c.bounds.size.x < 2f && c.GetComponentInParent<RecyclerScript>() != null).bounds;
		Assert.True(SetDown(piece.min.x, piece.max.y).grounded);
		Bounds pause = GameObject.Find("ButtonPause").GetComponent<Collider2D>().bounds;
		PlatformerCharacter2D hero = SetDown(pause.center.x, pause.max.y);
		Assert.False(hero.grounded);
		Assert.True(hero.transform.position.y < pause.max.y);
	}
}
