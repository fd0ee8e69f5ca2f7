// The ShopScene scene and its row prefabs: the store, meat and social lists and the tab buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
	static void RegisterShop()
	{
		// The rows' buttons are GUIManager buttons calling the row's own method.
		GameObject single = StoreRow("Shop/StoreRow", typeof(SingleStoreRow));
		Obj("Canvas/Description", single, typeof(Text));
		Obj("pack_store_meat/Canvas/count", single, typeof(Text));
		Comp<SpriteRenderer>("pack_store_meat", single);
		SingleStoreRow s = single.GetComponent<SingleStoreRow>();
		s.meatSprite = new Sprite { name = "pack_store_meat" };
		s.immortalitySprite = new Sprite { name = "item_immortality" };
		s.lifeSprite = new Sprite { name = "item_life" };
		s.powetSprite = new Sprite { name = "vs_power" };

		GameObject pack = StoreRow("Shop/StorePackRow", typeof(PackStoreRow));
		foreach (string item in new[] { "meat", "power", "immortality", "life", "reborn", "tough_skin", "slow_motion", "double_jump" })
			Obj("pack/" + item + "/Canvas/Text", pack, typeof(Text));

		GameObject social = Prefab("Shop/SocialRow", typeof(SocialRow), typeof(SpriteRenderer));
		Obj("Canvas/Description", social, typeof(Text));
		Obj("Canvas/Text", social, typeof(Text));
		Obj("pack_store_meat/Canvas/count", social, typeof(Text));
		GuiButton("buy_on", social, social, "buttonTriger");

		Scene("ShopScene", Shop);
	}

	// A store row: title, the buy-for-money and buy-for-meat buttons with their prices.
	static GameObject StoreRow(string path, Type row)
	{
		GameObject g = Prefab(path, row, typeof(SpriteRenderer));
		Obj("Canvas/Title", g, typeof(Text));
		Obj("price", GuiButton("Canvas/buy_dolars", g, g, "payment"), typeof(Text));
		Obj("price", GuiButton("Canvas/buy_meats", g, g, "paymentMeat"), typeof(Text));
		return g;
	}

	static void Shop()
	{
		// The controller's Awake makes the game manager the lists read; its loading indicator comes first.
		GameObject gui = Controller<StoreController>().gameObject;
		Obj("FacebookManager", null, typeof(FacebookManager));
		Obj("loading", gui, typeof(LoadingIndicator));
		string[] tabs = { "storeButton", "meatButton", "socialButton", "adButton", "restoreButton", "backButton" };
		string[] methods = { "StorePressed", "MeatPressed", "SocialPressed", "ViewAdPressed", "RestorePressed", "BackPressed" };
		for (int i = 0; i < tabs.Length; i++) GuiButton(tabs[i], gui, gui, methods[i]);
		// The three lists slide in and out by their animators; here they lie side by side, behind the points panel.
		Type[] lists = { typeof(StoreList), typeof(MeatList), typeof(SocialList) };
		for (int i = 0; i < 3; i++)
			Obj(lists[i].Name, null, lists[i], typeof(Animator)).transform.position = new Vector3(20f * i, 2f, 1f);
		PointsPanel();
	}
}
