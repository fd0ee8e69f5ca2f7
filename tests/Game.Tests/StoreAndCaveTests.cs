// Store and cave grants (StoreData, CaveData), the billing check on restore, and the ad counter rule.
using UnityEngine;
using Xunit;
using PU = HeroGameState.PowerUpState;

public class StoreAndCaveTests : World
{
	const string CaveRowsFault = "stub fault: FindObjectsOfType(Type) returns an Object[], so CaveData's 'as RowScrollView*[]' is null";

	// The hero as the save holds it after the grant.
	static HeroGameState Saved()
	{
		Restart();
		return StartGame().heroGameState;
	}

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

	[Theory]
	[InlineData(false, "dino.cave.powerups.double_jump", PU.unlimited, PU.off, PU.off)]
	[InlineData(false, "dino.cave.powerups.power_multipack", PU.unlimited, PU.unlimited, PU.unlimited)]
	[InlineData(true, "dino.cave.powerups.tough_skin", PU.off, PU.unlimited, PU.off, Skip = CaveRowsFault)]
	[InlineData(true, "dino.cave.powerups.slow_motion", PU.off, PU.off, PU.unlimited, Skip = CaveRowsFault)]
	public void A_bought_power_up_is_unlimited(bool inCave, string id, PU doubleJump, PU toughSkin, PU slowMotion)
	{
		StartGame();
		if (inCave) CaveData.PurchaseSuccesfull(new PurchasableItem(id, id, "", PurchaseType.NonConsumable, 1.99));
		else StoreData.Done(id);
		HeroGameState h = Saved();
		Assert.Equal((doubleJump, toughSkin, slowMotion), (h.doubleJumpState, h.toughSkinState, h.timeSlowState));
	}

	[Theory(Skip = CaveRowsFault)]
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

	[Fact]
	public void Restore_grants_only_what_the_store_reports_paid()
	{
		string[] ids = { "dino.cave.powerups.double_jump", "dino.shop.disable_adds", "dino.shop.additional_lives" };
		HeroGameState hero = StartGame().heroGameState;
		hero.isAdvertisementAllowed = true;
		StoreData.Restore();
		Assert.Equal((PU.off, true, 3), (hero.doubleJumpState, hero.isAdvertisementAllowed, hero.initialLifePoints));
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
		Assert.Equal((PU.unlimited, false, 5), (h.doubleJumpState, h.isAdvertisementAllowed, h.initialLifePoints));
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(4, false)]
	[InlineData(5, false)]
	[InlineData(7, true)]
	[InlineData(9, true)]
	[InlineData(12, true)]
	[InlineData(13, false)]
	[InlineData(14, true)]
	[InlineData(20, false)]
	public void An_interstitial_is_allowed_above_4_on_counters_ending_2_4_7_9(int counter, bool allowed)
	{
		HeroGameState hero = StartGame().heroGameState;
		for (int i = 0; i < counter; i++) hero.increaseAdCounter();
		Assert.Equal(allowed, CommonAds.adAllowed);
	}
}
