// The VSScene scene and its prefabs: the VS enemies and heroes, the round mini-games, the life bars,
// the fight texts and the dialogs.
using System;
using UnityEngine;

static partial class Scenes
{
	static void RegisterVS()
	{
		// VS enemies 1..11 (11 the final boss); 0 is the one a scene opened on its own meets. Packs
		// (3 and 7) fight as one enemy.
		for (int n = 0; n <= 11; n++)
		{
			bool pack = n == 3 || n == 7;
			GameObject enemy = Prefab("VSEnemies/VS_Enemy" + n, pack ? typeof(VSCharacterGroupController) : typeof(VSCharacterController));
			enemy.tag = "Enemy";
			for (int i = 1; i <= (pack ? 3 : 1); i++)
				Obj("Dino" + i, enemy, typeof(Animator)).transform.localPosition = new Vector3(i - 1f, 0f, 0f);
		}
		for (int n = 1; n <= 5; n++) Obj("Dino", Prefab("HeroStates/VS_HeroState" + n, typeof(VSCharacterController)), typeof(Animator));
		// The chapter comics shown after a stage's boss (chapter + 1: 2..6), left by their skip button.
		for (int n = 2; n <= 6; n++)
		{
			GameObject skip = Obj("SkipBtnContainer", Prefab("Cutscenes/Cutscene" + n, typeof(ComixFinal)), typeof(BoxCollider2D));
			skip.transform.localPosition = new Vector3(6f, -4f, 0f);
			Obj("SkipButton", skip, typeof(Animator));
		}

		Scene("VSScene", VS);
	}

	static void VS()
	{
		// The controller first: its Awake makes the game manager and the fighters.
		GameVSController vs = Controller<GameVSController>();
		GameObject gui = vs.gameObject;
		gui.AddComponent<VSDifficultLevel>();
		// The scene's intro clip starts the fight music with an event.
		ClipEvents music = gui.AddComponent<ClipEvents>();
		music.times = new[] { 1f };
		music.events = new[] { "PlayMusic" };
		Obj("loading", gui, typeof(LoadingIndicator));
		GameDialogs(gui);
		Dialog(gui, "LowVSPowerDialog", "BtnLowVSPowerDialog", "BtnCloseLowVSPowerDialog");
		Button("ButtonPause", gui);
		Button("BtnVSPower", gui);
		Obj("VSPower", null, typeof(VSPowerController));
		// The top bar's place is at the top of the view; it waits above it until the fight.
		Obj("TopBarContainer", null, typeof(TopBarController)).transform.position = new Vector3(0f, 4f, 0f);

		GameObject fight = Obj("FightContainer");
		Obj("HeroContainer", fight, typeof(Animator)).transform.localPosition = new Vector3(-4f, 0f, 0f);
		Obj("EnemyContainer", fight, typeof(Animator)).transform.localPosition = new Vector3(4f, 0f, 0f);
		foreach (string bar in new[] { "VS_heroLifeBar", "VS_enemyLifeBar" })
		{
			VSLifeBarController life = Comp<VSLifeBarController>(bar);
			life.bar = Obj("Bar", life.gameObject).transform;
		}
		// The fight texts, each with its wordings, and the end signs.
		foreach (string popup in new[] { "CriticTextContainer", "MissTextContainer", "SuperAttackTextContainer" })
		{
			GameObject p = Obj(popup, null, typeof(RandomPopup));
			for (int i = 1; i <= 2; i++) Obj("Text" + i, p).SetActive(false);
		}
		GameObject end = Obj("EndImgContainer", null, typeof(Animator));
		foreach (string sign in new[] { "WinImg", "LoseImg", "WinSign", "LoseSign" }) Obj(sign, end, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
		Obj("Text", Obj("WinText", null, typeof(WinTextController))).SetActive(false);
		BackgroundMenuController volcano = Comp<BackgroundMenuController>("VolcanoMenu");
		volcano.eruption = Comp<ParticleSystem>("Eruption", volcano.gameObject);

		// The round mini-games, one picked per round; each moves its indicator until the tap.
		Game.GameTypes[] types = (Game.GameTypes[])Enum.GetValues(typeof(Game.GameTypes));
		vs.gamesArray = new GameObject[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			Game game = Comp<Game>("Games/" + types[i]);
			game.gameType = types[i];
			game.indicator = Obj("Indicator", game.gameObject).transform;
			vs.gamesArray[i] = game.gameObject;
			game.gameObject.SetActive(false);
		}
	}
}
