// The host: starts the game the way Unity starts it, runs frames and feeds the player's input.
// dotnet run --project host -- [SCENE] [ACTION ...] [--data DIR] [--ad Finished|Skipped|Failed]
// ACTION: wait:SECONDS, click:NAME (taps the named button), tap:X,Y (screen pixels), key:KEYCODE.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using DinoRunner;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "MainMenuScene";
		string data = null;
		var actions = new System.Collections.Generic.List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--ad") Advertisement.NextResult = (ShowResult)Enum.Parse(typeof(ShowResult), args[++i], true);
			else if (args[i].Contains(":")) actions.Add(args[i]);
			else scene = args[i];
		}
		Engine.Reset();
		if (data != null) Engine.DataPath = Path.GetFullPath(data);
		Engine.OnSceneLoaded = name => Console.WriteLine("[Scene] " + name);
		Scenes.RegisterAll();
		Engine.LoadScene(scene);
		// The scene comes up (the fader opens it in half a second) before the first input.
		Engine.RunSeconds(0.5f);

		foreach (string action in actions)
		{
			if (Engine.QuitRequested) break;
			if (!Act(action))
			{
				Console.WriteLine("[Host] unknown action " + action);
				return 2;
			}
		}

		HeroGameState hero = SavedHero();
		Console.WriteLine("[End] scene " + Application.loadedLevelName + ", meats " + (hero == null ? 0 : hero.currentMeatsCollected)
			+ ", score " + (hero == null ? 0 : hero.totalScore) + ", levels finished " + (hero == null ? 0 : hero.levelsFinished));
		return 0;
	}

	// One action of the command line on the running game; false when there is no such action.
	static bool Act(string action)
	{
		Console.WriteLine("[Host] " + action);
		string verb = action.Substring(0, action.IndexOf(':')), arg = action.Substring(verb.Length + 1);
		switch (verb)
		{
			case "wait":
				Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "click":
				Collider2D button = Find(arg);
				if (button == null) Console.WriteLine("[Host] no active button named " + arg);
				else Tap(ToScreen(button.bounds.center));
				break;
			case "tap":
				string[] xy = arg.Split(',');
				Tap(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.RunSeconds(0.1f);
				break;
			default:
				return false;
		}
		return true;
	}

	// A tap goes down in one frame and up in the next; a few frames follow for what it starts.
	static void Tap(Vector2 screen)
	{
		Engine.Tap(screen);
		Engine.RunSeconds(0.1f);
	}

	// The active collider named name (an instantiated prefab's root is "name(Clone)").
	static Collider2D Find(string name)
	{
		foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
			if ((c.name == name || c.name == name + "(Clone)") && c.enabled && c.gameObject.activeInHierarchy) return c;
		return null;
	}

	static Vector2 ToScreen(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 at = cam.transform.position;
		return new Vector2(((world.x - at.x) / (cam.orthographicSize * cam.aspect) + 1f) / 2f * Screen.width,
			((world.y - at.y) / cam.orthographicSize + 1f) / 2f * Screen.height);
	}

	// The hero the game saved, read back the way GameManagerScript reads it.
	static HeroGameState SavedHero()
	{
		string path = Application.persistentDataPath + Constants.saveFileName;
		if (!File.Exists(path)) return null;
		using (FileStream file = File.OpenRead(path))
			return ((HeroGameState.HeroSerializer)new BinaryFormatter().Deserialize(file)).hero;
	}
}
