// The host's building blocks: scene objects, buttons and prefabs, declared the way a scene file holds them.
using System;
using System.Reflection;
using UnityEngine;

static partial class Scenes
{
	// Buttons of one scene get distinct places on a 16 x 9 grid of one unit cells in the camera's view,
	// from the top left; buttons of prefabs take places from the bottom right.
	static int slot, prefabSlot;
	static bool inScene;

	// The layers, as the project sets them: the GUI on Unity's UI layer, the platforms on a ground
	// layer that the characters' ground checks look for; the GUI collides with nothing in the world.
	// Meat, which the magnet pulls, and the enemies are on layers that pass the pattern and VS triggers.
	const int UI = 5, Ground = 8, Pickups = 9, Triggers = 10, Enemies = 11;
	static readonly LayerMask GroundMask = new LayerMask { value = 1 << Ground };

	// Every scene and the prefabs the code loads; Program calls it after Engine.Reset.
	public static void RegisterAll()
	{
		slot = prefabSlot = 0;
		Physics2D.IgnoreLayerCollision(UI, 0);
		Physics2D.IgnoreLayerCollision(UI, Ground);
		Physics2D.IgnoreLayerCollision(Pickups, Triggers);
		Physics2D.IgnoreLayerCollision(Enemies, Triggers);
		RegisterCommon();
		RegisterMenu();
		RegisterRunner();
		RegisterVS();
		RegisterCave();
		RegisterShop();
		RegisterSlotMachine();
	}

	// A scene: its builder makes the scene's objects, starting a fresh button grid.
	public static void Scene(string name, Action build)
	{
		Engine.RegisterScene(name, () => { slot = 0; inScene = true; build(); inScene = false; });
	}

	// The object at path ("a/b/c") under parent, or a new root object when parent is null; missing
	// objects on the path are made at their parent's origin. The last one gets the given components.
	public static GameObject Obj(string path, GameObject parent = null, params Type[] components)
	{
		GameObject g = parent;
		foreach (string part in path.Split('/'))
		{
			GameObject next = null;
			if (g != null)
				foreach (Transform c in g.transform)
					if (c.name == part) { next = c.gameObject; break; }
			if (next == null)
			{
				next = new GameObject(part);
				if (g != null)
				{
					next.transform.parent = g.transform;
					next.transform.localPosition = Vector3.zero;
					next.transform.localScale = Vector3.one;
				}
			}
			g = next;
		}
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	// The component T of the object at path (made as Obj makes it), added when it is not there yet.
	public static T Comp<T>(string path, GameObject parent = null) where T : Component
	{
		GameObject g = Obj(path, parent);
		T c = g.GetComponent<T>();
		return c != null ? c : g.AddComponent<T>();
	}

	// A button: a sprite with a box collider on the UI layer at the next free grid place (in front,
	// z -1, inside a prefab, so a dialog covers the scene), read by its click component (ButtonClick
	// by default).
	// A scene's builder makes scene buttons; any other time the buttons are a prefab's.
	public static GameObject Button(string path, GameObject parent = null, Type click = null)
	{
		GameObject g = Obj(path, parent, typeof(SpriteRenderer), typeof(BoxCollider2D), click ?? typeof(ButtonClick));
		g.layer = UI;
		g.GetComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
		int s = inScene ? slot++ : 143 - prefabSlot++ % 144;
		g.transform.position = new Vector3(-7.5f + s % 16, 4f - s / 16 % 9, inScene ? 0f : -1f);
		return g;
	}

	// A serialized field that T keeps private, set as the scene or prefab file sets it.
	static void Serialized<T>(T component, string field, object value)
	{
		typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}

	// An asset that Resources.Load(path) returns, holding the given components.
	public static GameObject Prefab(string path, params Type[] components)
	{
		GameObject g = Engine.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type t in components) g.AddComponent(t);
		Engine.RegisterPrefab(path, g);
		return g;
	}

	// The scene's camera, "Main Camera" tagged MainCamera, looking at the origin; it may hold the
	// scene's controller too.
	public static GameObject MainCamera(params Type[] components)
	{
		GameObject g = Obj("Main Camera", null, typeof(Camera));
		g.tag = "MainCamera";
		g.transform.position = new Vector3(0f, 0f, -10f);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	// A scene's controller on "GUI", holding the game manager prefab its Awake makes the game manager
	// from, then the scene's camera and fader.
	public static T Controller<T>() where T : GUIController
	{
		T c = Comp<T>("GUI");
		c.gameManagerPrefab = GameManager;
		MainCamera();
		Fader();
		return c;
	}

	// The screen fader every scene has: "ScreenFader", tagged fader, with its dimming and top sprites.
	public static ScreenFaderController Fader()
	{
		ScreenFaderController f = Comp<ScreenFaderController>("ScreenFader");
		f.tag = "fader";
		f.fadeSprite = Comp<SpriteRenderer>("FadeSprite", f.gameObject);
		f.topSprite = Comp<SpriteRenderer>("TopSprite", f.gameObject);
		return f;
	}
}
