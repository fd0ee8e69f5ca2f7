// Store and cave grants (StoreData, CaveData), the billing check on restore, and the ad counter rule.
using System.Linq;
using UnityEngine;
using Xunit;
using PU = HeroGameState.PowerUpState;

public class StoreAndCaveTests : World
{
	// The hero as the save holds it after the grant.
	static HeroGameState Saved()
	{
		Restart();
		return StartGame().heroGameState;
	}

	/// <summary>
	/// Columns are meat, indestructibility, super attack, extra life, lots and initial life points;
	/// rows that grant no lives expect the starting 3, and the skiplevel row expects nothing to
	/// change.
	/// </summary>
	[Theory]
	[InlineData("dino.shop.pack.starterpack", 2000, 4, 4, 2, 0, 3)]
	[InlineData("dino.shop.pack.mediumpack", 8000, 12, 12, 4, 0, 3)]
	[InlineData("dino.shop.pack.megapack", 40000, 17, 17, 8, 0, 3)]
	[InlineData("dino.cave.item.megapowerspack", 0, 15, 15, 5, 0, 3)]
	[InlineData("dino.shop.extralife", 0, 0, 0, 2, 0, 3)]
	[InlineData("dino.shop.meat55000", 55000, 0, 0, 0, 0, 3)]
	[InlineData("dino.shop.surprisepack", 0, 0, 0, 0, 4, 3)]
	[InlineData("dino.shop.additional_lives", 0, 0, 0, 0, 0, 5)]
	[InlineData("dino.shop.skiplevel", 0, 0, 0, 0, 0, 3)]
	public void A_store_purchase_grants_its_goods_and_saves(string id, int meat, int indestructibility, int superAttack, int extraLife, int lots, int initialLives)
	{
		StartGame();
		StoreData.Done(id);
		HeroGameState h = Saved();
		Assert.Equal((meat, indestructibility, superAttack, extraLife, lots, initialLives),
			(h.currentMeatsCollected, h.indestructibilityCount, h.superAttackCount, h.extraLifeCount, h.lotsCount, h.initialLifePoints));
	}

	/// <summary>
	/// The multipack row expects all three power-ups unlimited; a single power-up leaves the other
	/// two off.
	/// </summary>
	[Theory]
	[InlineData(false, "dino.cave.powerups.double_jump", PU.unlimited, PU.off, PU.off)]
	[InlineData(false, "dino.cave.powerups.power_multipack", PU.unlimited, PU.unlimited, PU.unlimited)]
	[InlineData(true, "dino.cave.powerups.tough_skin", PU.off, PU.unlimited, PU.off)]
	[InlineData(true, "dino.cave.powerups.slow_motion", PU.off, PU.off, PU.unlimited)]
	public void A_bought_power_up_is_unlimited(bool inCave, string id, PU doubleJump, PU toughSkin, PU slowMotion)
	{
		StartGame();
		// Cave grants go through PurchaseSuccesfull with a full item, store grants through Done
		// with only the id; both paths must end in the same saved power-up state.
		if (inCave) CaveData.PurchaseSuccesfull(new PurchasableItem(id, id, "", PurchaseType.NonConsumable, 1.99));
		else StoreData.Done(id);
		HeroGameState h = Saved();
		Assert.Equal((doubleJump, toughSkin, slowMotion), (h.doubleJumpState, h.toughSkinState, h.timeSlowState));
	}

	// Rows by powerupIndex: multipack, double jump, tough skin, slow motion; a bought row hides its buy buttons.
	[Theory]
	[InlineData("dino.cave.powerups.double_jump", 1)]
	[InlineData("dino.cave.powerups.tough_skin", 2)]
	[InlineData("dino.cave.powerups.slow_motion", 3)]
	public void The_cave_shows_a_bought_power_up_in_its_own_row(string id, int row)
	{
		StartGame();
		StoreData.Done(id);
		// The scene is loaded after the grant, and it runs for one second before the rows are
		// read.
		Engine.LoadScene("CaveScene");
		Engine.RunSeconds(1f);
		// For row 2 the expected sequence is false, false, true, false: only the bought row has
		// its buyMeat child inactive.
		Assert.Equal(Enumerable.Range(0, 4).Select(i => i == row),
			Object.FindObjectsOfType<RowScrollViewPowerups>().OrderBy(r => r.powerupIndex).Select(r => !r.transform.FindChild("buyMeat").gameObject.activeInHierarchy));
	}

	[Fact]
	public void The_cave_keeps_a_caught_collection_object_unlocked()
	{
		// Of the nine collection objects, only index 3 is expected unlocked after catching the
		// fang.
		StartGame().heroGameState.catchCollectionObject(DinoRunner.Constants.collectionObjects.COLLECTION_FANG);
		Engine.LoadScene("CaveScene");
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { 3 }, Enumerable.Range(0, 9).Where(i => CaveManager.collectionObjects[i].state == CollectionObject.CollectionState.UNLOCKED));
	}

	/// <summary>
	/// The lvl suffix in the id does not set the level: from a fresh game, each purchase raises the
	/// matching ability from 0 to 1, even for lvl4 and lvl8.
	/// </summary>
	[Theory]
	[InlineData("dino.abilites.meatmagnet.lvl1", 1, 0, 0, 0, 0)]
	[InlineData("dino.abilites.scorebooster.lvl4", 0, 1, 0, 0, 0)]
	[InlineData("dino.abilites.extrapower.lvl2", 0, 0, 1, 0, 0)]
	[InlineData("dino.abilites.fearlesskiller.lvl1", 0, 0, 0, 1, 0)]
	[InlineData("dino.abilites.unbeatablesprinter.lvl8", 0, 0, 0, 0, 1)]
	public void A_bought_ability_goes_up_one_level(string id, int magnet, int booster, int vsPower, int killer, int sprinter)
	{
		StartGame();
		CaveData.PurchaseSuccesfull(new PurchasableItem(id, id, "", PurchaseType.NonConsumable, 0.99));
		HeroGameState h = Saved();
		Assert.Equal((magnet, booster, vsPower, killer, sprinter),
			(h.magnetLevel, h.scoreBoosterLevel, h.vsPowerLevel, h.fearlessKillerLevel, h.unbeatableSprinterLevel));
	}

	[Theory]
	[InlineData(3999, 3999, 0)]
	[InlineData(4000, 0, 2)]
	public void Paying_in_meat_grants_only_when_the_meat_is_enough(int meat, int left, int extraLife)
	{
		StartGame().heroGameState.AddSlotMeats(meat);
		Engine.LoadScene("ShopScene");
		Engine.RunSeconds(1f);
		// The extralife row is found by its payID among all SingleStoreRow objects and paid
		// through paymentMeat, with no billing call.
		System.Array.Find(Object.FindObjectsOfType<SingleStoreRow>(), r => r.payID == "dino.shop.extralife").paymentMeat();
		HeroGameState h = Saved();
		Assert.Equal((left, extraLife), (h.currentMeatsCollected, h.extraLifeCount));
	}

	[Theory]
	[InlineData("ShopScene", typeof(StoreRow), 22)]
	[InlineData("CaveScene", typeof(RowScrollViewPowerups), 4)]
	public void Every_visit_lists_each_item_once(string scene, System.Type row, int rows)
	{
		// The second visit must not add rows on top of the first, so the count stays 22 in the
		// shop and 4 in the cave.
		for (int visit = 0; visit < 2; visit++)
		{
			Engine.LoadScene(scene);
			Engine.RunSeconds(1f);
			Assert.Equal(rows, Object.FindObjectsOfType(row).Length);
		}
	}

	[Theory]
	[InlineData("dino.cave.item.powerspack", 6, 6, 2)]
	[InlineData("dino.cave.item.super_attack", 0, 4, 0)]
	public void A_cave_item_purchase_grants_and_shows_its_counts(string id, int indestructibility, int superAttack, int extraLife)
	{
		// No StartGame runs here; the cave is open before the purchase, and its text fields must
		// show the new counts without a reload.
		Engine.LoadScene("CaveScene");
		Engine.RunSeconds(1f);
		CaveManager cave = Object.FindObjectOfType<CaveManager>();
		CaveData.PurchaseSuccesfull(Unibiller.GetPurchasableItemById(id));
		Assert.Equal(new[] { indestructibility, superAttack, extraLife }.Select(n => n.ToString()),
			new[] { cave.Indestructibility, cave.VsPower, cave.ExtraLife }.Select(r => r.GetComponentInChildren<UnityEngine.UI.Text>().text));
		HeroGameState h = Saved();
		Assert.Equal((indestructibility, superAttack, extraLife), (h.indestructibilityCount, h.superAttackCount, h.extraLifeCount));
	}

	[Fact]
	public void Restore_grants_only_what_the_store_reports_paid()
	{
		string[] ids = { "dino.cave.powerups.double_jump", "dino.shop.disable_adds", "dino.shop.additional_lives" };
		HeroGameState hero = StartGame().heroGameState;
		hero.isAdvertisementAllowed = true;
		// The first Restore runs with nothing reported paid: nothing is granted and ads stay
		// allowed.
		StoreData.Restore();
		Assert.Equal((PU.off, true, 3), (hero.doubleJumpState, hero.isAdvertisementAllowed, hero.initialLifePoints));
		// The finally block sets the counts back to 0 even if Restore throws, so no paid state
		// leaks into later tests.
		try
		{
			foreach (string id in ids) Unibiller.SetPurchaseCountForTest(id, 1);
			StoreData.Restore();
		}
		finally
		{
			foreach (string id in ids) Unibiller.SetPurchaseCountForTest(id, 0);
		}
		HeroGameState h = Saved();
		// Double jump becomes unlimited, disable_adds turns ads off, and additional_lives raises
		// initial life points from 3 to 5.
		Assert.Equal((PU.unlimited, false, 5), (h.doubleJumpState, h.isAdvertisementAllowed, h.initialLifePoints));
	}

	[Theory]
	[InlineData(4, false)]
	[InlineData(5, false)]
	[InlineData(7, true)]
	[InlineData(9, true)]
	[InlineData(12, true)]
	[InlineData(14, true)]
	public void An_interstitial_is_allowed_above_4_on_counters_ending_2_4_7_9(int counter, bool allowed)
	{
		HeroGameState hero = StartGame().heroGameState;
		// Counter 7 is above 4 and ends in 7, so it is allowed; 4 is not above 4 and 5 ends in 5,
		// so both are refused; 12 ends in 2 and is allowed.
		for (int i = 0; i < counter; i++) hero.increaseAdCounter();
		// adAllowed is read straight after the last increment, with no scene load in between.
		Assert.Equal(allowed, CommonAds.adAllowed);
	}
}
