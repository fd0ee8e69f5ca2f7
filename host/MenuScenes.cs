// The menu side's scenes: MainMenuScene, LoadScene, IntroGameScene, OutroGameScene, TutorialsScene, ScoresScene.
using System;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
	static void RegisterMenu()
	{
		Scene("MainMenuScene", MainMenu);
		Scene("LoadScene", () => { MainCamera(); Obj("LoadAsync", null, typeof(LoadAsyncController)); });
		Scene("IntroGameScene", Cutscene);
		// The outro is a cutscene of the same make; src has no controller of its own for it.
		Scene("OutroGameScene", Cutscene);
		Scene("TutorialsScene", Tutorials);
		Scene("ScoresScene", Scores);
	}

	static void MainMenu()
	{
		// The controller's object comes first: its Awake makes the game manager the rest reads.
		MainMenuGUIController menu = Controller<MainMenuGUIController>();
		GameObject gui = menu.gameObject;
		Obj("FacebookManager", null, typeof(FacebookManager));
		BackgroundMenuController volcano = Comp<BackgroundMenuController>("Background");
		volcano.eruption = Comp<ParticleSystem>("Eruption", volcano.gameObject);
		volcano.blowInterval = 8f;
		menu.DinoContainer = Obj("DinoContainer", null, typeof(MainMenuDinoController), typeof(Animator));
		// The smoothing time of the start and settings menus' slides, in seconds.
		menu.slideSpeed = 0.2f;
		GameObject achievements = Obj("AchievementsObject/Popup");
		Button("btnOk", achievements);
		achievements.SetActive(false);
		// The promotion popup: the pack's name, its old and new price, and the items the pack shows.
		GameObject promotion = Obj("PromotionObject/Popup");
		Obj("TitleMain1", promotion, typeof(TypogenicText));
		Obj("Canvas/OldPrice", promotion, typeof(Text));
		Obj("Canvas/NewPrice", promotion, typeof(Text));
		foreach (string item in new[] { "meat", "immortality", "power", "life" })
		{
			Obj("packItems/" + item + "/Text", promotion, typeof(Text));
			Obj("packItems/" + item, promotion).SetActive(false);
		}
		Button("btnBuyPromotion", promotion);
		Button("close_button", promotion);
		promotion.SetActive(false);
		PointsPanel(gui);

		Comp<ScreenRelativePosition>("MenuStart", gui).verticalMargin = 5f;
		Comp<ScreenRelativePosition>("MenuSettings", gui).verticalMargin = 5f;
		foreach (string b in new[] { "MenuStart/Play", "MenuStart/Settings", "MenuStart/About", "MenuStart/MediaButton",
			"MenuSettings/ChooseControls", "ButtonBack", "ExitDialog/ExitYes", "ExitDialog/ExitNo",
			"Btns/Buttons/Cave", "Btns/Buttons/Store", "Btns/Buttons/Score", "Btns/Social/Facebook", "AdsButton/getFree",
			"MediaButtons/m_IntroButton", "MediaButtons/m_OutroButton", "MediaButtons/m_TutorialsButton", "MediaButtons/m_TutorialsVsButton" })
			Button(b, gui);
		// The menu shows the media buttons from MediaButton, and one stage's nine levels at a time.
		Obj("MediaButtons", gui).SetActive(false);

		GameObject play = Obj("MenuPlay", gui, typeof(WorldsWidgetScript), typeof(LevelsWidgetScript));
		for (int n = 1; n <= 5; n++) Button("StagesLayout/Stage_" + n, play);
		for (int n = 1; n <= 45; n++) Button("LevelsLayout/Level_" + ((n - 1) / 9 + 1) + "_" + n, play).SetActive(false);
		foreach (string mode in new[] { "StoryMode", "EndlessMode" })
			Obj("Canvas/Text", Button("SwitchModeButtons/" + mode, play), typeof(Text));
		Button("SwitchModeButtons/PlayEndless", play);
		Button("goToStageButtons/prevStageButton", play);
		Button("goToStageButtons/nextStageButton", play);
	}

	// The meat and slot-machine panels ("PointsFieldsManager") of the menu, cave, shop and scores
	// scenes; "Plus" opens the meat dialog, "eggPic" the slot machine.
	public static PointsManager PointsPanel(GameObject parent = null)
	{
		PointsManager points = Comp<PointsManager>("PointsFieldsManager", parent);
		GameObject g = points.gameObject;
		points.Points = Obj("Points", g, typeof(ScreenRelativePosition));
		points.SlotMachine = Obj("SlotMachine", g, typeof(ScreenRelativePosition));
		foreach (string t in new[] { "Points/GuiText/PointsAmount", "SlotMachine/GuiText/TimeLeft", "SlotMachine/GuiText/losCount",
			"BuyMeatsDialog/BuyMeat3kText", "BuyMeatsDialog/BuyMeat12kText", "BuyMeatsDialog/BuyMeat200kText" })
			Obj(t, g, typeof(Text));
		// PointsAmount plays noMoney when a purchase lacks meat.
		Obj("Points/GuiText/PointsAmount", g, typeof(Animator));
		Obj("SlotMachine/kolko", g, typeof(SpriteRenderer));
		Obj("loading", g, typeof(LoadingIndicator));
		GuiButton("Points/Plus", g, g, "pointsClicked");
		GuiButton("SlotMachine/eggPic", g, g, "slotMachineClicked").AddComponent<Animation>();
		foreach (string m in new[] { "BuyMeat3k", "BuyMeat12k", "BuyMeat200k", "closeMeatDialog", "goToShop" }) GuiButton("BuyMeatsDialog/" + m, g, g, m);
		return points;
	}

	// A button read by GUIManager: it calls method on trigger's first MonoBehaviour.
	public static GameObject GuiButton(string path, GameObject parent, GameObject trigger, string method)
	{
		GameObject b = Button(path, parent, typeof(GUIManager));
		GUIManager m = b.GetComponent<GUIManager>();
		m.trigger = trigger;
		m.MethodToCall = method;
		return b;
	}

	// The intro (and outro) cutscene: IntroController on the camera, the animated comic whose clip
	// events call AnimationIntroController, the roar signs it shows and hides, and the skip button.
	static void Cutscene()
	{
		MainCamera(typeof(IntroController), typeof(Camera2DFollow)).GetComponent<IntroController>().gameManagerPrefab = GameManager;
		Fader();
		Button("Skip", null, typeof(SkipScript));
		AnimationIntroController intro = Comp<AnimationIntroController>("Intro");
		intro.gameObject.AddComponent<AudioSource>();
		foreach (string sign in new[] { "Roar_3", "Roar_2", "Grrr_1", "Grrr_2", "Wrrr_1", "Wrrr_2", "Roar_1" })
		{
			intro.roar1 = Obj(sign, null, typeof(EggController), typeof(AudioSource));
			Obj("Sign", intro.roar1, typeof(SpriteRenderer), typeof(Animator));
			Obj("Crack", intro.roar1, typeof(SpriteRenderer), typeof(Animator));
		}
		ClipEvents clip = intro.gameObject.AddComponent<ClipEvents>();
		clip.times = new[] { 0.5f, 2f, 3f, 4.5f, 9.5f, 10f, 10.5f };
		clip.events = new[] { "AnimatorPlayMusic", "roar1Start", "roar1End", "roar2Start", "shortShakeScreen", "BlackScreen", "endAnimation" };
	}

	static void Tutorials()
	{
		TutorialsSceneManager tutorials = MainCamera(typeof(TutorialsSceneManager)).GetComponent<TutorialsSceneManager>();
		tutorials.gameManagerPrefab = GameManager;
		tutorials.runnerTutorials = new[] { RunnerTutorial("TutorialCrouch", false), RunnerTutorial("TutorialSlowMotion", true) };
		tutorials.vsTutorials = Array.ConvertAll(new[] { "Tutorial3VSGameSpin", "Tutorial3VSPowerBar", "Tutorial3VSSlider", "Tutorial3VSTouchPoint", "Tutorial17VsPower" },
			t => (GameObject)Resources.Load("TutorialsPrefab/" + t));
		Fader();
		foreach (string b in new[] { "Prev", "Next", "Back" }) Button(b, null, typeof(ButtonClickTutorialScene));
	}

	static void Scores()
	{
		Controller<ScoresSceneController>();
		PointsPanel();
		TableSlider slider = Button("highscores_region", null, typeof(TableSlider)).GetComponent<TableSlider>();
		slider.table = Obj("highscores_table").transform;
		slider.maxY = 20f;
		Button("Back");
	}

	// A runner tutorial (a level's TutorialPrefab, a page of the tutorials scene): its dino and the
	// move to try, crouch (TutorialButtonTouch) or slow motion (TutorialButtonClick).
	public static GameObject RunnerTutorial(string name, bool slowMotion)
	{
		GameObject t = Engine.CreatePrefab(name);
		TutorialManagerScript m = t.AddComponent<TutorialManagerScript>();
		m.dino = Comp<Animator>("Dino", t);
		if (!slowMotion)
		{
			Button("ButtonDown", t, typeof(TutorialButtonTouch)).GetComponent<TutorialButtonTouch>().tutorialScript = m;
			return t;
		}
		GameObject b = Button("ButtonTimeSlow", t, typeof(TutorialButtonClick));
		TutorialButtonClick click = b.GetComponent<TutorialButtonClick>();
		click.clickable = true;
		click.currentValue = click.maxValue;
		Comp<SpriteRenderer>("BackgroundLayer", b).sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
		Comp<SpriteRenderer>("Symbol", b);
		return t;
	}
}

// Stands in for an animation clip: its events call the named methods on this object at their times
// from the start, as Unity's animation events do. The clip plays from its start each time its object
// is shown, in scaled time or, for an animator that updates in unscaled time, in real time.
class ClipEvents : MonoBehaviour
{
	public float[] times;
	public string[] events;
	public bool unscaled;
	int next;
	float played;

	void OnEnable() { next = 0; played = 0f; }

	void Update()
	{
		played += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		while (next < events.Length && played >= times[next]) SendMessage(events[next++]);
	}
}
