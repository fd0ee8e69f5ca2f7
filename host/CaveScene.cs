// The CaveScene scene and its prefabs: the five dinos, the collection, the abilities, items and
// power-ups lists with their rows, the cave buttons and the item counters.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
	static void RegisterCave()
	{
		// The icon atlas the cave lists take their icons from, by sprite name.
		foreach (string[] icons in new[] { CaveManager.abilitiesListIcon, CaveManager.itemsListIcon, CaveManager.powerupsListIcon })
			foreach (string icon in icons)
				Engine.RegisterPrefab("CaveScene/Atlas/CaveAtlasARGB/" + icon, new Sprite { name = icon });

		foreach (string list in new[] { "Abilities", "Items", "Powerups" })
		{
			Obj("CanvasText/NameText", Prefab("CaveScene/" + list + "/" + list + "Header", typeof(SpriteRenderer)), typeof(Text));
			GameObject row = Prefab("CaveScene/" + list + "/" + list + "ListRow", typeof(SpriteRenderer));
			// The row's buttons, hit-tested by ScrollController through their sprites' bounds.
			Obj("buyMeat", row, typeof(SpriteRenderer)).transform.localPosition = new Vector3(3f, 0f, 0f);
			Obj("buyMoney", row, typeof(SpriteRenderer)).transform.localPosition = new Vector3(5f, 0f, 0f);
			Obj("showInfo", row, typeof(SpriteRenderer)).transform.localPosition = new Vector3(-5f, 0f, 0f);
			Text name = Comp<Text>("NameObject", row), money = Comp<Text>("PriceMoneyObject", row), meat = Comp<Text>("PriceMeatObject", row);
			if (list == "Abilities")
			{
				RowScrollViewAbilities a = row.AddComponent<RowScrollViewAbilities>();
				a.NameObject = name;
				a.PriceMoneyObject = money;
				a.PriceMeatObject = meat;
				a.LevelObject = Comp<Text>("LevelObject", row);
				foreach (string s in new[] { "abilities_icon", "roar_icon" }) Obj(s, row, typeof(SpriteRenderer));
				// The sale mark, the first child of WykrzyknikObject.
				Obj("WykrzyknikObject/Sale", row);
			}
			else if (list == "Items")
			{
				RowScrollViewItems i = row.AddComponent<RowScrollViewItems>();
				i.NameObject = name;
				i.PriceMoneyObject = money;
				i.PriceMeatObject = meat;
				i.MultiplierObject = Comp<Text>("MultiplierObject", row);
				Obj("icon", row, typeof(SpriteRenderer));
			}
			else
			{
				RowScrollViewPowerups p = row.AddComponent<RowScrollViewPowerups>();
				p.NameObject = name;
				p.PriceMoneyObject = money;
				p.PriceMeatObject = meat;
				Obj("icon", row, typeof(SpriteRenderer));
			}
		}
		Scene("CaveScene", Cave);
	}

	static void Cave()
	{
		CaveManager manager = Comp<CaveManager>("CaveManager");
		manager.gameManagerPrefab = GameManager;
		CaveCameraScript camera = MainCamera(typeof(CaveCameraScript)).GetComponent<CaveCameraScript>();
		Fader();
		PointsPanel();
		GUICave gui = Comp<GUICave>("GUICave");
		camera.guiCave = gui;
		Obj("Background", null, typeof(Animator));
		BoxCollider2D ground = Comp<BoxCollider2D>("Ground");
		ground.size = new Vector2(40f, 1f);
		ground.transform.position = new Vector3(0f, 0f, 5f);
		Obj("PuchaseLockObject/Lock", null, typeof(SpriteRenderer));
		Obj("LoadingObject/Loading", null, typeof(LoadingIndicator));

		// The dinos walk in at y 1, landing on the ground; their controllers wait for CaveCameraScript.
		camera.dinos = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject dino = camera.dinos[i] = Obj("HeroStateCave" + (i + 1), null, typeof(PlatformerController2dCave), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
			dino.transform.position = new Vector3(0f, 1f, 2f);
			dino.GetComponent<Rigidbody2D>().mass = 2f;
			dino.GetComponent<Rigidbody2D>().gravityScale = 4f;
			dino.GetComponent<PlatformerController2dCave>().enabled = false;
			Obj("Body", dino, typeof(SpriteRenderer));
			Obj("Head", dino, typeof(SpriteRenderer));
		}
		Button("DinoTapCollider", null, typeof(ButtonClickCave)).transform.position = new Vector3(0f, 1.5f, 0f);

		// The panels: hidden at x -20, each list container with its generator; the collection's nine
		// objects lie in their panel.
		Transform[] panels = new Transform[4];
		string[] names = { "Abilities", "Collection", "Items", "Powerups" };
		for (int i = 0; i < 4; i++)
		{
			panels[i] = Obj(names[i] + "Panel", manager.gameObject).transform;
			panels[i].localPosition = new Vector3(-20f, 0f, 0f);
		}
		gui.abilitiesPanel = panels[0];
		gui.collectionPanel = panels[1];
		gui.itemsPanel = panels[2];
		gui.powerupsPanel = panels[3];
		Obj("ListContainerAbilities", panels[0].gameObject, typeof(AbilitiesListGenerator)).tag = "ListContainerAbilities";
		Obj("ListContainerItems", panels[2].gameObject, typeof(ItemsListGenerator));
		Obj("ListContainerPowerups", panels[3].gameObject, typeof(PowerupsListGenerator));
		GameObject collection = Obj("CollectionObject", panels[1].gameObject, typeof(BoxCollider2D));
		for (int i = 1; i <= 9; i++)
			Obj("CollectionObject" + i, collection, typeof(CollectionObject), typeof(SpriteRenderer)).transform.localPosition = new Vector3(i * 1.5f - 7.5f, 0f, 0f);
		// The scroll area over the lists, below the buttons' row.
		BoxCollider2D scroll = Comp<BoxCollider2D>("ScrollView");
		scroll.gameObject.AddComponent<ScrollController>();
		scroll.size = new Vector2(16f, 7f);
		scroll.center = new Vector2(0f, -1.5f);

		GameObject info = Obj("InfoDialog", gui.gameObject, typeof(PopupWindow));
		gui.infoDialog = info;
		Obj("Canvas/Title", info, typeof(Text));
		Obj("Canvas/Description", info, typeof(Text));
		Button("InfoDialogExit", info, typeof(ButtonClickCave));
		info.SetActive(false);
		foreach (string b in new[] { "ButtonBack", "abilities_btn", "collection_btn", "items_btn", "powerups_btn", "LeftArrow", "RightArrow" })
			Button(b, gui.gameObject, typeof(ButtonClickCave));
		// The tabs' first child is their "new" mark.
		Obj("Wykrzyknik", Obj("abilities_btn", gui.gameObject)).SetActive(false);
		Obj("Wykrzyknik", Obj("collection_btn", gui.gameObject)).SetActive(false);

		// The counters of what the hero holds: indestructibility, super attack, extra life.
		RowLeftViewItems[] counters = new RowLeftViewItems[3];
		for (int i = 0; i < 3; i++)
		{
			counters[i] = Comp<RowLeftViewItems>("Counters/Counter" + (i + 2), manager.gameObject);
			counters[i].itemIndex = i + 2;
			counters[i].gameObject.AddComponent<Animator>();
			Obj("Text", counters[i].gameObject, typeof(Text));
		}
		manager.Indestructibility = counters[0];
		manager.VsPower = counters[1];
		manager.ExtraLife = counters[2];
	}
}
