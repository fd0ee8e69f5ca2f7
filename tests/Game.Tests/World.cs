// Test support: a fresh engine world per test, the game manager made the way the scenes make it,
// and a test's own missions file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using DinoRunner;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	// The host's scene and prefab registry (internal to the host program).
	static readonly Type scenes = Type.GetType("Scenes, Host", true);
	static readonly string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
	readonly string data;

	protected World()
	{
		Engine.ThrowExceptions = true;
		Engine.ResourcesPath = resources;
		Engine.DataPath = data = Directory.CreateTempSubdirectory("dino-tests").FullName;
		// The game's statics outlive a scene, as in one app run: back to their start values.
		foreach (Type t in new[] { typeof(HeroGameState), typeof(GameManagerScript) })
			foreach (EventInfo e in t.GetEvents(BindingFlags.Public | BindingFlags.Static))
				t.GetField(e.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Model.GAME_STATE = Model.GameStates.State_Standard;
		Constants.BONE_COLLECT_VALUE = 5f;
		GameManagerScript.CurrentLevelNumber = 1;
		GameManagerScript.BOSS_VS = GameManagerScript.CURRENT_VS_ENEMY = 0;
		RunnerGameController.startTime = 0f;
		RunnerGameController.vsTime = 0f;
		Restart();
	}

	// The app starts (again): an empty world, the host's scenes and prefabs, the same data folder.
	protected static void Restart()
	{
		Engine.Reset();
		scenes.GetMethod("RegisterAll").Invoke(null, null);
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(data, true);
	}

	// As a scene controller does it: Instantiate(gameManagerPrefab).
	protected static GameManagerScript StartGame()
	{
		UnityEngine.Object.Instantiate((GameObject)scenes.GetField("GameManager").GetValue(null));
		return GameManagerScript.Instance;
	}

	// The game's Resources with Missions.xml holding these missions instead, each given as
	// "id difficulty target finishCondition targetValue [missionTime]".
	protected void UseMissions(params string[] missions)
	{
		string dir = Path.Combine(data, "Resources");
		Directory.CreateDirectory(Path.Combine(dir, "XmlData"));
		foreach (string f in Directory.GetFiles(resources)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(dir, "XmlData", "Missions.xml"), "<MissionCollection><Missions>" + string.Concat(missions.Select(m =>
		{
			string[] p = m.Split(' ');
			return "<Mission id=\"" + p[0] + "\"><Description>m" + p[0] + "</Description><DifficultyLevel>" + p[1]
				+ "</DifficultyLevel><TargetValue>" + p[4] + "</TargetValue><MissionTarget>" + p[2] + "</MissionTarget><FinishCondition>"
				+ p[3] + "</FinishCondition><MissionPlacement>anywhere</MissionPlacement><MissionTime>" + (p.Length > 5 ? p[5] : "0")
				+ "</MissionTime></Mission>";
		})) + "</Missions></MissionCollection>");
		Engine.ResourcesPath = dir;
	}
}
