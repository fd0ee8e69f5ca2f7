// The RunnerScene scene and its prefabs: the levels with their spawners and patterns, the endless
// levels, the heroes, the pooled pieces the spawners place, and the GUI the runner controller reads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

static partial class Scenes
{
	// Platform rows: pieces of the lower row sit at y -7.05 (collider top -3.5), of the upper row at
	// -5.05 (top -1.5); tiles are 1.5325 wide, edges 0.7225.
	const float LowRow = -7.05f, HighRow = -5.05f, Tile = 1.5325f, Edge = 0.7225f;

	// The pooled pieces (ObjectPool's startup pools; patterns name them). EnemyRunnerController takes
	// pool 5 as its blood effect.
	static List<GameObject> pieces;
	static GameObject[] lowRow, highRow;

	static void RegisterRunner()
	{
		pieces = new List<GameObject>();
		PlatformPieces("");
		// Meat has the kinematic body that lets the magnet's body-less trigger meet it.
		GameObject meat = Trigger(Piece("Meat", "BoneCollect", typeof(Rigidbody2D)), 0.4f);
		meat.GetComponent<Rigidbody2D>().isKinematic = true;
		meat.layer = Pickups;
		Trigger(Piece("Stone", "Stone"), 0.8f);
		foreach (string fx in new[] { "Blood", "EatEnemyEffect", "ToughSkinFX" })
		{
			RecyclerScript r = Piece(fx, null, typeof(ParticleSystem)).GetComponent<RecyclerScript>();
			r.recycleType = RecyclerScript.RecycleType.Time_;
			r.RecycleTime = 1f;
		}
		GameObject dino = Piece("SmallDino", "Enemy", typeof(EnemyRunnerController), typeof(Animator), typeof(Rigidbody2D), typeof(CircleCollider2D));
		dino.GetComponent<Rigidbody2D>().gravityScale = 4f;
		dino.layer = Enemies;
		dino.GetComponent<CircleCollider2D>().center = new Vector2(0f, 0.5f);
		Serialized(dino.GetComponent<EnemyRunnerController>(), "whatIsGround", GroundMask);
		GameObject ornament = Piece("Ornament", null, typeof(OrnamentRandomizerScript), typeof(SpawnInitScript));
		Trigger(Piece("Collection", "Collection"), 0.5f);
		foreach (BonusCollectScript.Bonuses b in Enum.GetValues(typeof(BonusCollectScript.Bonuses)))
			Trigger(Piece("Bonus" + b, null, typeof(BonusCollectScript)), 0.5f).GetComponent<BonusCollectScript>().bonus = b;
		foreach (PatternsTrigger.TriggersPatternTypes t in Enum.GetValues(typeof(PatternsTrigger.TriggersPatternTypes)))
		{
			GameObject trigger = Trigger(Piece(t + "Trigger", null, typeof(PatternsTrigger)), 3f);
			trigger.GetComponent<PatternsTrigger>().type = t;
			trigger.layer = Triggers;
		}
		// The VS enemies met in the levels: odd ids in the stages' enemy patterns, even ids and 11 (the
		// final boss) as the stages' bosses. A boss stands from the ground higher than the hero jumps.
		for (int id = 1; id <= 11; id++)
		{
			GameObject enemy = Piece("VSEnemy" + id, "Enemy", typeof(VSCollisionTrigger));
			enemy.layer = Triggers;
			VSCollisionTrigger vs = enemy.GetComponent<VSCollisionTrigger>();
			vs.enemyType = id;
			vs.isBoss = id % 2 == 0 || id == 11;
			if (vs.isBoss)
			{
				BoxCollider2D box = enemy.AddComponent<BoxCollider2D>();
				box.isTrigger = true;
				box.size = new Vector2(3f, 20f);
				box.center = new Vector2(0f, 9.3f);
			}
			else
				Trigger(enemy, 1.5f);
		}
		// The rows' pieces, solid by themselves: the lower row's collider as SpawnerManager's
		// downPlatformCenter / downPlatformSize, the upper row's as its otherPlatformCenter / otherPlatformSize.
		lowRow = RowPieces("Low", new Vector2(0f, 2.8f), 1.5f);
		highRow = RowPieces("High", new Vector2(0f, 3.1f), 0.9f);

		GameObject[] patterns = {
			Pattern("PatternMeat", 10, 0, "Meat", "Meat", "Meat", "Meat", "Meat"),
			Pattern("PatternStone", 12, 5, "Meat", "Stone", "Meat", "Meat"),
			Pattern("PatternHigh", 9, 6, "Meat", "BonusMagnet", "Meat"),
			Pattern("PatternDino", 12, 0, "Meat", "SmallDino", "Meat", "BonusScoreBooster"),
			Pattern("PatternBonus", 12, 0, "Meat", "BonusUnbeatableSprinter", "Meat", "BonusFearlessKiller", "BonusLifePoint"),
		};
		Pattern("EndlessLevels/PatternMiddleEndless", 8, 0, "startEndlessTrigger", "Meat", "Meat");
		for (int n = 0; n <= 8; n++)
			Pattern("PatternsCollectMeat/PatternCollectMeat" + n, 10 + n, 0, "startCollectTrigger", "Meat", "Meat", "Meat", "Meat", "Meat", "stopCollectTrigger");
		Pattern("PatternsFearlessKiller/PatternFearlessKiller1", 14, 0, "startCollectTrigger", "SmallDino", "SmallDino", "SmallDino", "stopCollectTrigger");
		GameObject bonus = Pattern("PatternCollection", 8, 0, "Meat", "Collection", "Meat");

		GameObject chaser = Engine.CreatePrefab("ChasingDino");
		chaser.layer = Enemies;
		chaser.AddComponent<EnemyChasingController>();
		chaser.AddComponent<Animator>();
		chaser.AddComponent<Rigidbody2D>().gravityScale = 4f;
		chaser.AddComponent<CircleCollider2D>().center = new Vector2(0f, 0.5f);
		Serialized(chaser.GetComponent<EnemyChasingController>(), "whatIsGround", GroundMask);
		Obj("Dust", chaser, typeof(ParticleSystem));

		// Levels 0..45: a stage is 9 levels with its hero, its VS enemy and, on its last level, its
		// boss; the 5th level of a stage is a chase (won in a boss fight, its only VS fight: a fight
		// sets the run bar back), the 7th an escape.
		GameObject crouch = RunnerTutorial("TutorialCrouch", false), slow = RunnerTutorial("TutorialSlowMotion", true);
		for (int n = 0; n <= 45; n++)
		{
			int stage = Math.Max(n - 1, 0) / 9;
			Model.GameStates state = n % 9 == 5 ? Model.GameStates.State_Chase : n % 9 == 7 ? Model.GameStates.State_Escape : Model.GameStates.State_Standard;
			SpawnerManager s = Spawner("Levels/Level" + n, state, patterns, stage * 2 + 1, ornament);
			s.levelNo = n;
			s.HeroState = stage + 1;
			s.day = stage % 2 == 0;
			s.chasingEnemy = state == Model.GameStates.State_Standard ? null : chaser;
			if (state == Model.GameStates.State_Chase)
				s.patternsEnemiesArray = new GameObject[0];
			if ((n > 0 && n % 9 == 0) || state == Model.GameStates.State_Chase)
				s.finalBoss = Pattern("Boss" + n, 10, 0, "VSEnemy" + (n == 45 ? 11 : stage * 2 + 2));
			s.bonusPrefab = bonus;
			s.TutorialPrefab = n == 2 ? crouch : n == 4 ? slow : null;
		}
		Spawner("EndlessLevels/EndlessSpawner", Model.GameStates.State_Endless, null, 1, ornament).levelNo = -1;
		for (int n = 1; n <= 9; n++)
			Prefab("EndlessLevels/Level" + n, typeof(EndlessLevelsPatterns)).GetComponent<EndlessLevelsPatterns>().patternsArray = patterns;

		HeroBody(Hero("HeroStates/HeroState1", typeof(PlatformerCharacter2D)));
		Hero("HeroStates/HeroMultiple", typeof(PlatformerMultipleCharacter2D));
		for (int n = 1; n <= 5; n++) HeroBody(Prefab("HeroStates/HeroDynamic" + n));

		Scene("RunnerScene", Runner);
	}

	static void Runner()
	{
		// The pools first: the controller's Awake loads the level, whose spawner takes pieces from them.
		// Small dinos look for the hero when made, so they are made on demand, after it.
		Comp<ObjectPool>("ObjectPool").startupPools = pieces.ConvertAll(p => new ObjectPool.StartupPool { prefab = p, size = p.GetComponent<EnemyRunnerController>() ? 0 : 4 }).ToArray();
		GameObject cam = MainCamera(typeof(Camera2DFollow));
		Fader();
		Obj("FacebookManager", null, typeof(FacebookManager));

		RunnerGameController r = Comp<RunnerGameController>("GUI");
		GameObject gui = r.gameObject;
		r.gameManagerPrefab = GameManager;
		r.backgroundDay = new Color(0.55f, 0.8f, 0.95f);
		r.backgroundNight = new Color(0.1f, 0.1f, 0.25f);
		GameDialogs(gui);
		GameObject vs = Obj("VSDialog", gui, typeof(VSDialogController));
		vs.GetComponent<VSDialogController>().claws = Obj("claws", vs);
		vs.SetActive(false);
		Button("ButtonPause", gui);
		PowerUpDialog(gui);

		GameObject ui = Obj("UI", gui, typeof(UIScript), typeof(ScreenRelativePosition));
		ui.GetComponent<ScreenRelativePosition>().screenEdge = ScreenRelativePosition.ScreenEdge.Top;
		Obj("MeatsText", ui, typeof(TypogenicText));
		Obj("RageBar", ui, typeof(BarScript), typeof(BarShakeController));
		Obj("SliderRunner", ui, typeof(Slider), typeof(BarShakeController));
		for (int i = 1; i <= 10; i++) Obj("LifePoints/Heart" + i, ui, typeof(HeartLifePoint), typeof(Animation));
		Obj("DistanceObject/DistanceValue", ui, typeof(TypogenicText));
		Obj("BonusIcons", gui, typeof(BonusIconScript));

		// The power-up charge buttons; only slow motion is tapped, the others show their charge.
		GameObject powerUps = Obj("PowerUpButtons", gui);
		r.toughPowerUp = Comp<PowerUpClick>("ButtonToughSkin", powerUps);
		r.doubleJumpPowerUp = Comp<PowerUpClick>("ButtonDoubleJump", powerUps);
		r.timeSlowPowerUp = Button("ButtonTimeSlow", powerUps).AddComponent<PowerUpClick>();
		Obj("Aura", Button("ButtonImmortality", gui, typeof(ButtonImmortality))).SetActive(false);
		// The touch zones' buttons in their order: jump, down, slow, attack.
		r.ControlButtons = Obj("ControlButtons", gui);
		foreach (string b in new[] { "ButtonJump", "ButtonDown", "ButtonSlow", "ButtonAttack" }) Obj(b, r.ControlButtons, typeof(ButtonRunnerTouchEffect));
		Obj("loading", gui, typeof(LoadingIndicator));

		// The GUI moves with the camera, in front of the level.
		gui.transform.parent = cam.transform;
		gui.transform.localPosition = new Vector3(0f, 0f, 9f);
	}

	// The in-game power-up shop: one panel per power-up (named as GetForFree reads them), buying for
	// money, meat or an ad through GUIManager buttons, the meat panel and the info pop-up.
	static void PowerUpDialog(GameObject gui)
	{
		PowerUpBuyDialogController d = Comp<PowerUpBuyDialogController>("PowerUpBuyDialoginGame", gui);
		GameObject g = d.gameObject;
		GameObject[] panels = new GameObject[3];
		string[] names = { "DoubleJump", "ToughSkin", "TimeSlow" };
		for (int i = 0; i < 3; i++)
		{
			// The panels are laid out 5 apart, their buttons within that width.
			GameObject p = panels[i] = Obj("Button" + names[i], g);
			GuiButton("BuyForMoney", p, g, "BuyForMoney" + names[i] + "Click").transform.localPosition = new Vector3(-1f, -1f, -1f);
			Obj("BuyForMoney/GuiText/MoneyPrice", p, typeof(Text));
			GuiButton("BuyForMeat", p, g, "BuyForMeat" + names[i] + "Click").transform.localPosition = new Vector3(1f, -1f, -1f);
			GuiButton("GetForAds", p, g, "GetForFree").transform.localPosition = new Vector3(1f, -2f, -1f);
			Obj("FreeYet/GuiText/UsesLeft", p, typeof(Text));
		}
		d.jumpPanel = panels[0];
		d.skinPanel = panels[1];
		d.timePanel = panels[2];
		Button("backFromPowerUps", g);
		foreach (string b in new[] { "infoButtonJump", "infoButtonSkin", "infoButtonTime" }) Button(b, g);
		GameObject info = Obj("InfoDialog", g, typeof(PopupWindow));
		Obj("Canvas/Title", info, typeof(Text));
		Obj("Canvas/Description", info, typeof(Text));
		Button("InfoDialogExit", info);
		info.SetActive(false);
		Comp<SpriteRenderer>("Points", PointsPanel(g).gameObject);
		g.SetActive(false);
	}

	// The dialogs the runner and VS controllers open under "GUI", closed at first.
	static void GameDialogs(GameObject gui)
	{
		Dialog(gui, "PauseDialog", "ResumeGame", "Settings", "RepeatLevel", "MenuLevels");
		Dialog(gui, "SettingsDialog", "OKSettings", "ChooseControls");
		ScoreDialog(Dialog(gui, "GameOverDialog", "RepeatLevel", "MenuLevels", "ShareScore"), false);
		ScoreDialog(Dialog(gui, "WinDialog", "NextLevel", "RepeatLevel", "MenuLevels", "ShareScore"), true);
		GameObject res = Dialog(gui, "ResurrectionDialog", "BtnResDialogContinue", "BtnResDialogExtraLife", "BtnResDialogResurrection", "BtnResDialogGetFree");
		res.AddComponent<ResurrectionDialogScript>();
		Obj("heart/CountText", res, typeof(TypogenicText));
		// The clock's clip (1 s at the animator speed 0.2 its script sets) runs on unscaled time, as the
		// game is paused under the dialog; its end event lets the dialog run out.
		ClipEvents clock = Obj("clock", res, typeof(ResurrectionClock), typeof(Animator), typeof(ClipEvents)).GetComponent<ClipEvents>();
		clock.times = new[] { 5f };
		clock.events = new[] { "AnimatorEndTime" };
		clock.unscaled = true;
		Obj("BtnResDialogExtraLife", res, typeof(Animator));
		Obj("BtnResDialogResurrection", res, typeof(Animator));
	}

	static GameObject Dialog(GameObject gui, string name, params string[] buttons)
	{
		GameObject d = Obj(name, gui);
		foreach (string b in buttons) Button(b, d);
		d.SetActive(false);
		return d;
	}

	// A score dialog's counters; the win dialog also has its title and three teeth.
	static void ScoreDialog(GameObject dialog, bool win)
	{
		ScoreDialogScript s = dialog.AddComponent<ScoreDialogScript>();
		s.winDialog = win;
		s.scoreText = Comp<TypogenicText>("Texts/ScoreText", dialog);
		s.timeText = Comp<TypogenicText>("Texts/TimeText", dialog);
		s.thighText = Comp<TypogenicText>("Texts/ThighText", dialog);
		s.titleText = Comp<TypogenicText>("Texts/TitleText", dialog);
		s.teeths = Obj("Teeth", dialog).transform;
		s.toothOff = new Sprite { name = "tooth_off" };
		s.toothOn = new Sprite { name = "tooth_on" };
		for (int i = 1; i <= 3; i++) Obj("ToothStar", Obj("Tooth" + i, s.teeths.gameObject, typeof(SpriteRenderer)), typeof(ParticleSystem)).SetActive(false);
	}

	// A pooled piece: it recycles itself once the camera has passed it. Platform pieces keep their
	// sprite on a child, the others on the piece.
	static GameObject Piece(string name, string tag, params Type[] components)
	{
		GameObject g = Engine.CreatePrefab(name);
		if (tag != null) g.tag = tag;
		if (!name.StartsWith("Platform")) g.AddComponent<SpriteRenderer>();
		g.AddComponent<RecyclerScript>();
		foreach (Type t in components) g.AddComponent(t);
		pieces.Add(g);
		return g;
	}

	// A platform's left edge, middle tile and right edge, on the ground layer; the edges pick their
	// sprite variant.
	static GameObject[] PlatformPieces(string row)
	{
		GameObject[] p = { Piece("PlatformLeftBlock" + row, null), Piece("PlatformMiddleBlock" + row, null), Piece("PlatformRightBlock" + row, null) };
		foreach (GameObject g in p)
		{
			g.layer = Ground;
			Obj("Sprite", g, typeof(SpriteRenderer));
		}
		foreach (GameObject g in new[] { p[0], p[2] })
		{
			PlatformEdgeScript e = g.AddComponent<PlatformEdgeScript>();
			e.left = g == p[0];
			e.spriteRenderer = g.GetComponentInChildren<SpriteRenderer>();
			e.SpriteTransform = e.spriteRenderer.transform;
			for (int i = 0; i < e.Sprites.Length; i++) e.Sprites[i] = new Sprite { name = g.name + i };
		}
		return p;
	}

	// A row's pieces, each with a collider one piece wide. It sits on a child, so that the one
	// collider the spawner adds to a piece (a starting or ending platform) is the one its recycler removes.
	static GameObject[] RowPieces(string row, Vector2 center, float height)
	{
		GameObject[] p = PlatformPieces(row);
		for (int i = 0; i < 3; i++)
		{
			GameObject floor = Obj("Floor", p[i], typeof(BoxCollider2D));
			floor.layer = Ground;
			floor.GetComponent<BoxCollider2D>().size = new Vector2(i == 1 ? Tile : Edge, height);
			floor.GetComponent<BoxCollider2D>().center = center;
		}
		return p;
	}

	static GameObject Trigger(GameObject g, float radius)
	{
		CircleCollider2D c = g.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = true;
		return g;
	}

	// A pattern: a lower platform of length tiles (the pattern's end), an optional upper platform of
	// upper tiles above its middle, and the named pieces spread over the lower one at running height.
	// A path with a folder registers it for Resources.
	static GameObject Pattern(string path, int length, int upper, params string[] names)
	{
		GameObject p = path.Contains("/") ? Prefab(path) : Engine.CreatePrefab(path);
		Platform(p, 0f, LowRow, length, true);
		if (upper > 0) Platform(p, (length - upper) * Tile / 2, HighRow, upper, false);
		for (int i = 0; i < names.Length; i++)
			Child(names[i], p, 2f + i * (length * Tile - 3f) / names.Length, -2.8f);
		return p;
	}

	// A platform laid out as PlatformBlockGenerator builds it: left edge, middle tiles, right edge.
	static void Platform(GameObject pattern, float x, float y, int length, bool final)
	{
		GameObject g = Child("PlatformPattern", pattern, x, y);
		PlatformBlockGenerator b = g.AddComponent<PlatformBlockGenerator>();
		b.length = length;
		b.PlatfromEdgesType = PlatformBlockGenerator.edgeElements.all;
		b.finalPlatform = final;
		Child("PlatformLeftBlock", g, -Edge / 2, 0f);
		for (int i = 0; i < length; i++) Child("PlatformMiddleBlock", g, Edge + i * Tile, 0f);
		Child("PlatformRightBlock", g, Edge + length * Tile - Tile / 2 + Edge / 2, 0f);
	}

	// A new child (names repeat in a pattern) at a local place.
	static GameObject Child(string name, GameObject parent, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	// A level's spawner: the two platform rows, the ornaments, the patterns and the enemy pattern.
	static SpawnerManager Spawner(string path, Model.GameStates state, GameObject[] patterns, int enemy, GameObject ornament)
	{
		GameObject g = Prefab(path, typeof(SpawnerManager), typeof(RandomObjectsSpawner), typeof(RandomOrnamentsScript));
		SpawnerManager s = g.GetComponent<SpawnerManager>();
		s.initialGameState = state;
		s.patternsArray = patterns;
		s.patternsEnemiesArray = new[] { Pattern("Enemy" + enemy, 10, 0, "Meat", "VSEnemy" + enemy) };
		RandomObjectsSpawner random = g.GetComponent<RandomObjectsSpawner>();
		random.SpawnerObjectsArray = new List<SpawnerScript> { new SpawnerScript { type = SpawnerScript.SpawnType.Ornaments, gameObject = ornament } };
		random.platforms = new PlatformSpawnerScript[2];
		for (int i = 0; i < 2; i++)
		{
			PlatformSpawnerScript row = Comp<PlatformSpawnerScript>(i == 0 ? "LowRow" : "HighRow", g);
			row.transform.localPosition = new Vector3(0f, i == 0 ? LowRow : HighRow, 0f);
			GameObject[] own = i == 0 ? lowRow : highRow;
			row.leftElement = own[0];
			row.middleElement = own[1];
			row.rightElement = own[2];
			row.spawnerManager = s;
			random.platforms[i] = row;
		}
		g.GetComponent<RandomOrnamentsScript>().Ornaments = new[] { ornament };
		return s;
	}

	// A runner hero's root: the body the physics moves, its hit box and head, the controls and runtime.
	static GameObject Hero(string path, Type character)
	{
		GameObject h = Prefab(path, typeof(Rigidbody2D), typeof(BoxCollider2D), character, typeof(Platformer2DUserControl), typeof(CharacterBehaviourScript));
		h.tag = "Hero";
		Serialized((PlatformerCharacter2D)h.GetComponent(character), "whatIsGround", GroundMask);
		Rigidbody2D body = h.GetComponent<Rigidbody2D>();
		body.mass = 5f;
		body.gravityScale = 4f;
		BoxCollider2D box = h.GetComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.center = new Vector2(0f, 1.5f);
		GameObject head = Obj("HeroHead", h, typeof(BoxCollider2D));
		head.tag = "HeroHead";
		head.transform.localPosition = new Vector3(0.8f, 2.2f, 0f);
		head.GetComponent<BoxCollider2D>().isTrigger = true;
		return h;
	}

	// The visible dino: animator, floor collider (its foot at the origin) and the ground check at its
	// foot, with the dust effects.
	static GameObject HeroBody(GameObject g)
	{
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		g.AddComponent<CircleCollider2D>().center = new Vector2(0f, 0.5f);
		GameObject check = Obj("GroundCheck", g);
		check.transform.localPosition = new Vector3(0f, 0.2f, 0f);
		Obj("RunDustEffect", check, typeof(ParticleSystem));
		Obj("DoubleJumpPoofFx", check, typeof(ParticleSystem));
		return g;
	}
}
