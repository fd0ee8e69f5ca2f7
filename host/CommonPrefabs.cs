// The prefabs every part of the game loads: the game manager, ads, billing, sounds, dialogs, mission and achievement rows.
using System;
using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

static partial class Scenes
{
	// The game manager prefab the scene controllers hold in gameManagerPrefab.
	public static GameObject GameManager;

	static void RegisterCommon()
	{
		GameManager = Engine.CreatePrefab("GameManager");
		GameManager.AddComponent<GameManagerScript>().googleAnalytics = GameManager.AddComponent<GoogleAnalyticsV3>();

		GameObject rewardAds = Prefab("Ads/RewardAds", typeof(RewardAds));
		rewardAds.GetComponent<RewardAds>().adRegion = "rewardedVideoZone";
		// RewardAds hides its RewardInfo itself.
		GameObject info = Obj("RewardInfo", rewardAds, typeof(RewardInfoScript));
		foreach (string prize in new[] { "bone_prize", "heart_prize", "indestructibility_prize", "vs_power_prize" })
		{
			Obj(prize + "/Text", info, typeof(TypogenicText));
			Obj(prize, info, typeof(SpriteRenderer)).SetActive(false);
		}
		Prefab("Ads/CommonAds", typeof(CommonAds)).GetComponent<CommonAds>().adRegion = "defaultZone";
		Prefab("IAP", typeof(IAP));

		GameObject sounds = Prefab("Audio/Sounds");
		foreach (SoundNames n in Enum.GetValues(typeof(SoundNames)))
		{
			Sound s = Comp<Sound>(n.ToString(), sounds);
			s.Name = n;
			s.AudioClip = new AudioClip();
		}

		// Dialogs: their buttons are read by ButtonClick and reach the scene's GUIController.
		GameObject controls = Prefab("ControlsSwitchDialog", typeof(ControlsSwitchDialog));
		foreach (string b in new[] { "Standard", "ScreenClick", "CloseControlsDialog" }) Button(b, controls);
		GameObject rate = Prefab("RateUsDialog");
		foreach (string b in new[] { "RateUsYes", "RateUsNo", "DontShowRate" }) Button(b, rate);
		// The connection error dialog closes on a touch anywhere on it.
		Prefab("ErrorDialog", typeof(ErrorDialogScript), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(6f, 4f);
		GameObject reward = Prefab("WinLevelReward", typeof(WinLevelReward));
		foreach (string r in new[] { "LevelCompleted", "PerfectLevel", "BestScore", "MissionCompleted" })
		{
			Obj(r + "/RewardValue", reward, typeof(TypogenicText));
			Obj(r, reward).SetActive(false);
		}
		GameObject ads = Prefab("TutorialsPrefab/AdsButtonTutorial");
		Button("getFreeTutorial", ads);
		Button("CloseAdsButtonTutorial", ads);
		foreach (string t in new[] { "Tutorial3VSGameSpin", "Tutorial3VSPowerBar", "Tutorial3VSSlider", "Tutorial3VSTouchPoint", "Tutorial17VsPower" })
			Button("CloseButtonTutorial", Prefab("TutorialsPrefab/" + t));

		// Mission rows: texts under Canvas; the reward row animates in, the present view slides.
		MissionRowParts(Prefab("Mission/MissionRow", typeof(MissionRow)));
		MissionRowParts(Prefab("Mission/MissionPresentRow", typeof(MissionRow)));
		MissionRowParts(Prefab("Mission/MissionRewardRow", typeof(MissionRewardRow), typeof(Animator)));
		Prefab("Mission/MissionView", typeof(MissionView));
		Prefab("Mission/MissionPresentView", typeof(MissionPresentView), typeof(Animation));

		GameObject row = Prefab("Scores/achievement_row_main_menu", typeof(AchievementRow));
		Obj("Canvas", row, typeof(Canvas));
		Obj("Canvas/Title", row, typeof(Text));
		Obj("Canvas/Category", row, typeof(Text));
		GameObject blinks = Obj("bar/GetPrize/blinks", row, typeof(BlinksManager));
		for (int i = 1; i <= 3; i++) Obj("sparkle" + i, blinks, typeof(SpriteRenderer));
	}

	static void MissionRowParts(GameObject row)
	{
		foreach (string t in new[] { "Canvas/DescriptionText", "Canvas/ProgressText", "Canvas/Reward/RewardText" }) Obj(t, row, typeof(Text));
	}
}
