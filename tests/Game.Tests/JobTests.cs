// The player's jobs (JOBS.md §2), each played once through the host program as a user plays it:
// Program.Main with the README's arguments, then what the job leaves behind (saves, scene, world).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using DinoRunner;
using Xunit;

public class JobTests : World
{
	static readonly Type host = Type.GetType("Program, Host", true);
	static readonly string[] Level1 = { "click:Play", "click:Stage_1", "click:Level_1_1", "wait:16", "click:Standard" };
	// The VS scene on its own: four VS tutorials, then the VS power one, then the VS power (one in the save) that wins the fight.
	static readonly string[] PowerFight = { "VSScene", "wait:1", "click:CloseButtonTutorial", "click:CloseButtonTutorial", "click:CloseButtonTutorial",
		"click:CloseButtonTutorial", "click:CloseButtonTutorial", "click:BtnVSPower" };

	public JobTests()
	{
		// As in a new app process: no reward-ad cooldown, ad result or sign-in left by an earlier test.
		typeof(RewardAds).GetField("nextAdShowTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(DateTime));
		Advertisement.NextResult = ShowResult.Finished;
		foreach (string state in new[] { "IsInitialized", "IsLoggedIn" }) typeof(FB).GetProperty(state).SetValue(null, false);
	}

	// One app run: `Host ARGS --data DIR`; returns what it printed. Every click must find its button.
	static string Play(params string[] args) { return Printed(() => Call("Main", (object)args.Concat(new[] { "--data", Engine.DataPath }).ToArray())); }

	static string[] Run(string[] start, params string[] more) { return start.Concat(more).ToArray(); }

	// More of the same app run, after the test's own step (as Play, every click must find its button).
	static string Then(params string[] actions) { return Printed(() => { foreach (string a in actions) Call("Act", a); }); }

	static object Call(string method, params object[] args)
	{
		return host.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	// What the host printed while it ran; none of its clicks missed its button.
	static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("[Host] no active button", output.ToString());
		return output.ToString();
	}

	// The hero in the save, read as the host reads it.
	static HeroGameState Saved() { return (HeroGameState)Call("SavedHero"); }

	static HeroGameState Hero { get { return GameManagerScript.Instance.heroGameState; } }

	// A prize of a reward ad or the slot machine: 1000 meat or one item.
	static int Prizes(HeroGameState h) { return h.currentMeatsCollected / 1000 + h.extraLifeCount + h.indestructibilityCount + h.superAttackCount; }

	// A save with levels 1..n won, written by the game itself.
	static void WinLevels(int n)
	{
		GameManagerScript game = StartGame();
		for (int i = 1; i <= n; i++)
		{
			GameManagerScript.CurrentLevelNumber = i;
			game.heroGameState.ResetLevel();
			game.heroGameState.Win(40f);
		}
		game.SaveGame();
	}

	[Fact]
	public void The_first_start_writes_a_fresh_save_and_plays_the_menu_music()
	{
		Play();
		Assert.True(File.Exists(Path.Combine(Engine.DataPath, "save_state.gd")));
		Assert.Contains(GameManagerScript.Instance.GetComponentsInChildren<AudioSource>(), source => source.isPlaying);
	}

	[Fact]
	public void J1_level_1_starts_through_the_intro_and_the_hero_runs_a_locked_level_does_not_start()
	{
		string log = Play("click:Play", "click:Stage_1", "click:Level_1_2", "click:Level_1_1", "wait:16", "click:Standard", "wait:4");
		Assert.Equal(new[] { "MainMenuScene", "LoadScene", "IntroGameScene", "LoadScene", "RunnerScene" },
			log.Split('\n').Where(l => l.StartsWith("[Scene] ")).Select(l => l.Substring(8).Trim()));
		Assert.True(Hero.currentDistance > 0f && Hero.rageBarValue > 0f);
	}

	[Fact]
	public void J2_a_chase_level_moves_the_run_bar_and_not_the_rage_bar()
	{
		WinLevels(4);
		Play("click:Play", "click:Stage_1", "click:Level_1_5", "wait:3", "click:Standard", "wait:1", "click:backFromPowerUps", "wait:4");
		Assert.Equal(Model.GameStates.State_Chase, Model.GAME_STATE);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<EnemyChasingController>());
		Assert.Equal(0f, Hero.rageBarValue);
		Assert.NotEqual(30f, Hero.runBarValue);
	}

	[Fact]
	public void J3_endless_mode_saves_the_best_distance_at_game_over_when_the_revive_dialog_runs_out()
	{
		Play("click:Play", "click:EndlessMode", "click:PlayEndless", "wait:3", "click:Standard", "wait:5");
		// Lava ends the run; its dialog is left alone.
		Hero.GetHit("LavaStone");
		Then("wait:8");
		Assert.Equal(Model.GameStates.State_Endless, Model.GAME_STATE);
		Assert.True(Hero.currentDistance > 0f);
		Assert.Equal(Hero.currentDistance, Saved().bestEndlessDistance);
	}

	[Fact]
	public void J4_a_VS_fight_won_by_VS_power_counts_the_kill_and_returns_to_the_runner()
	{
		GameManagerScript game = StartGame();
		game.heroGameState.AddSlotSuperAttack(1);
		game.SaveHero();
		Play(Run(PowerFight, "wait:12"));
		Assert.Equal((1, 0), (Saved().vsEnemiesKilled, Saved().superAttackCount));
		Assert.Equal("RunnerScene", Application.loadedLevelName);
	}

	// A fight lost (the hero's life gone before a round) and Continue in the revive dialog: the death is saved.
	[Fact]
	public void J4_a_lost_VS_fight_s_Continue_records_the_death_and_shows_the_game_over()
	{
		Play("VSScene", "wait:1", "click:CloseButtonTutorial", "click:CloseButtonTutorial", "click:CloseButtonTutorial", "click:CloseButtonTutorial", "wait:4");
		VSModel.LIFE_HERO = 0f;
		Then("tap:640,360", "wait:4", "click:BtnResDialogContinue", "wait:4");
		Assert.Equal(1, Saved().totalDeaths);
		Assert.NotNull(GameObject.Find("GameOverDialog"));
	}

	// Level 9's boss win plays the comic first; the dialog after it shows the one win.
	[Fact]
	public void J4_a_ninth_level_s_boss_win_is_recorded_once_with_the_comic()
	{
		WinLevels(8);
		Hero.AddSlotSuperAttack(1);
		GameManagerScript.Instance.SaveHero();
		GameManagerScript.CurrentLevelNumber = 9;
		GameManagerScript.BOSS_VS = 1;
		Play(Run(PowerFight, "wait:17"));
		float won = Hero.currentScore;
		Then("click:SkipBtnContainer", "wait:3");
		Assert.Equal((won, won, 1), (Hero.currentScore, GameManagerScript.Instance.gameLevels.gameLevelsArray[8].bestScore, Saved().bossesKilled));
	}

	[Fact]
	public void J5_the_cave_sells_an_ability_level_for_meat_and_Escape_returns_to_the_menu()
	{
		GameManagerScript game = StartGame();
		game.heroGameState.AddSlotMeats(1000);
		game.SaveHero();
		// The tap is on the first ability row's meat button (meat magnet; level 1 costs 200). The
		// first Escape closes the list, the second leaves the cave.
		Play("click:Cave", "wait:3", "click:abilities_btn", "wait:1", "tap:856,360", "wait:1", "key:Escape", "key:Escape", "wait:3");
		Assert.Equal((1, 800), (Saved().magnetLevel, Saved().currentMeatsCollected));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	// However many taps the fade lets through, the tutorials scene goes back to the menu.
	[Fact]
	public void J11_a_second_Back_in_the_tutorials_scene_still_returns_to_the_menu()
	{
		Play("click:MediaButton", "click:m_TutorialsButton", "wait:2", "click:Back", "click:Back", "wait:3");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void J6_a_store_purchase_for_money_is_unpaid_and_grants_nothing_and_Back_returns_to_the_menu()
	{
		// The first money button is the starter pack's (2000 meat, 4 + 4 + 2 items when paid).
		Play("click:Store", "wait:3", "click:buy_dolars", "wait:1", "click:backButton", "wait:3");
		HeroGameState h = Saved();
		Assert.Equal((0, 0), (h.currentMeatsCollected, h.indestructibilityCount + h.superAttackCount + h.extraLifeCount));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void J6_the_shop_points_panel_opens_the_meat_tab_and_the_slot_machine()
	{
		Play("click:Store", "wait:3", "click:Plus", "wait:1");
		Assert.True(GameObject.Find("MeatList").GetComponent<Animator>().GetBool("show"));
		Then("click:eggPic", "wait:3");
		Assert.Equal("SlotMachine", Application.loadedLevelName);
	}

	[Fact]
	public void J6_the_disable_ads_row_sells_only_for_money()
	{
		Play("click:Store", "wait:3");
		Transform row = UnityEngine.Object.FindObjectsOfType<SingleStoreRow>().Single(r => r.payID == "dino.shop.disable_adds").transform;
		Assert.Equal((true, false), (row.Find("Canvas/buy_dolars").gameObject.activeInHierarchy, row.Find("Canvas/buy_meats").gameObject.activeInHierarchy));
	}

	[Fact]
	public void J7_the_free_ad_revives_the_hero_whatever_the_ad_reports()
	{
		Play(Run(Level1, "wait:2", "--ad", "Skipped"));
		Hero.GetHit("LavaStone");
		Then("wait:3", "click:BtnResDialogGetFree", "wait:1");
		Assert.Equal((HeroGameState.HeroStates.alive, Hero.initialLifePoints), (Hero.currentState, Hero.currentLifePoints));
		Assert.Equal(1, GameManagerScript.Instance.resurrectAdsCounter);
	}

	[Fact]
	public void J7_an_extra_life_revives_the_hero_at_each_death()
	{
		Play(Run(Level1, "wait:2"));
		Hero.AddSlotExtraLife(2);
		for (int death = 1; death <= 2; death++)
		{
			Hero.GetHit("LavaStone");
			Then("wait:3", "click:BtnResDialogExtraLife", "wait:1");
			Assert.Equal((HeroGameState.HeroStates.alive, 2 - death), (Hero.currentState, Hero.extraLifeCount));
		}
	}

	[Fact]
	public void J8_after_level_9_a_new_start_offers_the_power_ups_uses_one_of_each_and_charges_slow_motion()
	{
		WinLevels(9);
		Play("click:Play", "click:Stage_1", "click:Level_1_4", "wait:3", "click:Standard", "wait:1", "click:backFromPowerUps", "wait:1");
		Assert.Equal((HeroGameState.PowerUpState.limited, 2, 2, 2), (Hero.doubleJumpState, Hero.doubleJumpCount, Hero.toughSkinCount, Hero.timeSlowCount));
		RunnerGameController runner = UnityEngine.Object.FindObjectOfType<RunnerGameController>();
		Assert.True(runner.doubleJumpPowerUp.gameObject.activeInHierarchy);
		// Slow motion charges from the closing of the offer, which froze the game.
		Assert.InRange(runner.timeSlowPowerUp.currentValue, 1f, 99f);
	}

	// The store answers unpaid: the offer comes back, not the revive dialog.
	[Fact]
	public void J8_an_unpaid_power_up_purchase_in_the_offer_reopens_the_offer()
	{
		WinLevels(9);
		Play("click:Play", "click:Stage_1", "click:Level_1_4", "wait:3", "click:Standard", "wait:1", "click:BuyForMoney", "wait:1");
		Assert.NotNull(GameObject.Find("PowerUpBuyDialoginGame"));
		Assert.Null(GameObject.Find("ResurrectionDialog"));
	}

	[Fact]
	public void J9_the_magnet_pulls_meat_out_of_reach_to_the_hero_on_its_row()
	{
		Play(Run(Level1, "wait:2"));
		UnityEngine.Object.FindObjectOfType<RunnerGameController>().EatBonus(BonusCollectScript.Bonuses.Magnet);
		Transform hero = UnityEngine.Object.FindObjectOfType<CharacterBehaviourScript>().transform;
		GameObject meat = GameObject.FindGameObjectsWithTag("BoneCollect")[0];
		meat.transform.position = hero.position + new Vector3(3f, 5f, 0f);
		float row = hero.position.y;
		int meats = Hero.levelMeatsCollected;
		Then("wait:1");
		Assert.False(meat.activeInHierarchy);
		Assert.Equal((meats + 1, row), (Hero.levelMeatsCollected, hero.position.y));
	}

	[Fact]
	public void J10_a_mission_finished_in_a_run_pays_its_meat_and_is_replaced_and_the_missions_are_kept()
	{
		UseMissions("1 1 distance none 10", "2 1 meat none 500", "3 1 score none 99999", "4 1 runTime none 9999");
		Play(Run(Level1, "wait:4", "click:ButtonPause", "click:MenuLevels", "wait:3"));
		Assert.True(Hero.currentMeatsCollected >= 100);
		Play();
		var active = GameManagerScript.Instance.GetComponent<MissionsManager>().MissionsModel.activeMissions;
		Assert.Equal(new[] { 2, 3, 4 }, active.Where(m => m.MissionState == Mission.MissionStates.active).Select(m => m.id).OrderBy(id => id));
	}

	[Theory]
	[InlineData("Finished", 1)]
	[InlineData("Skipped", 0)]
	public void J13_the_menu_reward_ad_gives_a_prize_only_when_watched_to_the_end(string result, int prizes)
	{
		Play("wait:2", "click:getFree", "wait:2", "--ad", result);
		Assert.Equal(prizes, Prizes(Saved()));
	}

	// The ad service gets ready after the menu's first frame: its checks make one ads tutorial, which one tap closes.
	[Fact]
	public void J11_a_new_player_s_first_menu_shows_one_ads_tutorial_and_its_close_removes_it()
	{
		Func<int> tutorials = () => UnityEngine.Object.FindObjectsOfType<Collider2D>().Count(c => c.name == "CloseAdsButtonTutorial" && c.gameObject.activeInHierarchy);
		Play("wait:3");
		Assert.Equal(1, tutorials());
		Then("click:CloseAdsButtonTutorial");
		Assert.Equal(0, tutorials());
	}

	// Settings → Back shows it again, but a watched ad hides it until the 5 minute cooldown ends.
	[Fact]
	public void J13_the_menu_s_free_meat_button_comes_back_after_Settings_and_after_the_ad_cooldown()
	{
		string[] settings = { "click:Settings", "wait:2", "click:ButtonBack", "wait:3" };
		Play(new[] { "wait:3", "click:CloseAdsButtonTutorial" }.Concat(settings).ToArray());
		Assert.NotNull(GameObject.Find("getFree"));
		Then(new[] { "click:getFree", "wait:2" }.Concat(settings).ToArray());
		Assert.Null(GameObject.Find("getFree"));
		Then("wait:300");
		Assert.NotNull(GameObject.Find("getFree"));
	}

	// Moving between stages under the tutorial checks the ad again; the tutorial stays one.
	[Fact]
	public void J11_the_ads_tutorial_stays_one_while_the_player_moves_between_stages()
	{
		WinLevels(9);
		Play("wait:3", "click:Play", "wait:2", "click:Stage_1", "wait:2", "click:nextStageButton", "wait:2", "click:prevStageButton", "wait:2");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Collider2D>(), c => c.name == "CloseAdsButtonTutorial");
	}

	[Fact]
	public void J13_the_interstitial_comes_only_with_a_start_at_an_allowed_ad_count()
	{
		GameManagerScript game = StartGame();
		for (int i = 0; i < 7; i++) game.heroGameState.increaseAdCounter();
		game.SaveHero();
		// Count 7 requests one; the restart at count 8 neither requests nor shows one at its game over.
		string log = Play(Run(Level1, "wait:1", "click:ButtonPause", "click:RepeatLevel", "wait:2"));
		Hero.GetHit("LavaStone");
		log += Then("wait:3", "click:BtnResDialogContinue", "wait:1");
		Assert.Single(log.Split('\n'), l => l.Contains("HandleInterstitialLoaded"));
		Assert.DoesNotContain("HandleInterstitialOpened", log);
	}

	[Fact]
	public void J14_the_rate_popup_after_level_3_can_be_turned_off_for_good()
	{
		WinLevels(2);
		Play("click:Play", "click:Stage_1", "click:Level_1_3", "wait:3", "click:Standard", "wait:2", "click:ButtonPause", "click:MenuLevels", "wait:3", "click:DontShowRate");
		Assert.False(Saved().showRateDialog);
	}

	// Closed, or by a purchase (unpaid).
	[Theory]
	[InlineData("close_button")]
	[InlineData("btnBuyPromotion")]
	public void J14_the_promotion_popup_of_the_fifth_start_closes_back_to_the_start_menu(string button)
	{
		WinLevels(5);
		for (int start = 2; start < 5; start++) Play();
		// The popup opens half a second in; once it is closed, Settings opens again.
		Play("wait:1", "click:" + button, "click:Settings", "wait:1", "click:ChooseControls");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ControlsSwitchDialog>());
	}

	[Fact]
	public void J15_a_social_row_opens_its_page_and_credits_100_meat()
	{
		// The first row is the invite's (its button stays for the next step); the second, at 3844,145, a page to like.
		string log = Play("click:Store", "wait:3", "click:socialButton", "wait:1", "click:buy_on", "wait:1", "tap:3844,145", "wait:1");
		Assert.Contains("[OpenURL] fb://page/", log);
		Assert.Equal(100, Saved().currentMeatsCollected);
	}

	[Fact]
	public void J15_the_invite_row_counts_only_sent_invites_and_ten_earn_500_meat()
	{
		// One visit taps the invite through sign-in, log-in and an invite, then ten sent invites; the row keeps its button till then.
		string[] open = { "click:Store", "wait:3", "click:socialButton", "wait:1" }, invite = { "click:buy_on", "wait:1" };
		Play(open.Concat(invite).Concat(invite).Concat(invite).ToArray());
		Assert.Equal((0, 0), (Saved().friendsInvited, Saved().currentMeatsCollected));
		FB.SetRequestSentForTest(true);
		try { Play(open.Concat(Enumerable.Repeat(invite, 10).SelectMany(a => a)).ToArray()); }
		finally { FB.SetRequestSentForTest(false); }
		Assert.Equal((10, 500), (Saved().friendsInvited, Saved().currentMeatsCollected));
	}

	[Fact]
	public void J15_the_menu_facebook_button_signs_in_and_records_the_login()
	{
		Play("click:Facebook", "wait:1");
		Assert.True(Saved().isFBLoginPrizeRecived);
	}

	[Fact]
	public void J16_a_second_start_gives_a_lot_and_the_slot_machine_spends_it_on_one_prize()
	{
		Play();
		Play("click:eggPic", "wait:2", "tap:640,360", "wait:4", "tap:640,360", "wait:3");
		Assert.Equal((0, 1), (Saved().lotsCount, Prizes(Saved())));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void J17_the_controls_mode_picked_in_the_menu_settings_is_kept_after_a_restart()
	{
		Play("click:Settings", "wait:1", "click:ChooseControls", "click:ScreenClick");
		Play();
		Assert.Equal(Settings.ControlsModes.ScreenClick, GameManagerScript.Instance.settings.controlsMode);
	}
}
