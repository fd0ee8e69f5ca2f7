/*
 * Builds the store's catalogue views and applies purchases to the hero's saved state. ShopList and
 * MeatList filter the IAP catalogue through fixed id lists. GetItemDetalis and GetPackDetalis then
 * fill one UI row per item with its title, price, owned flag and the amounts it grants. Buy hands
 * a real-money purchase to Unibiller, BuyItemByMeat pays with in-game meat, and Done grants an
 * item's contents and saves the hero. Restore re-applies unlocks from Unibiller's recorded
 * purchase counts. Restore, BuyItemByMeat and Done use GameManagerScript.Instance without a null
 * check.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The purchase and store data.
/// </summary>
public static class StoreData
{
    /// <summary>
    /// A new array is built on every read. The order of the ids has no effect, because they are
    /// used only for membership tests in isAllowedInStore.
    /// </summary>
    private static string[] storeIds
    {
        get
        {
            return new string[] { "dino.shop.pack.starterpack",
                                  "dino.shop.pack.mediumpack",
                                  "dino.shop.pack.megapack",
                                  "dino.cave.item.powerspack",
                                  "dino.cave.item.megapowerspack",
                                  "dino.cave.powerups.double_jump",
                                  "dino.cave.powerups.tough_skin",
                                  "dino.cave.powerups.slow_motion",
                                  "dino.shop.disable_adds",
                                  "dino.shop.indestructibility",
                                  "dino.shop.vspower",
                                  "dino.shop.extralife",
                                  "dino.shop.skiplevel",
                                  "dino.shop.surprisepack",
                                  "dino.shop.additional_lives"
            };
        }
    }
    /// <summary>
    /// These meat bundle ids share no entry with storeIds, so an item can appear in MeatList or
    /// ShopList but not in both.
    /// </summary>
    private static string[] meatIds
    {
        get
        {
            return new string[] { "dino.shop.meat1000",
                                  "dino.shop.meat3000",
                                  "dino.shop.meat12000",
                                  "dino.shop.meat25000",
                                  "dino.shop.meat55000",
                                  "dino.shop.meat200000",
                                  "dino.shop.meat600000"};
        }
    }
    /// <summary>
    /// Holds only the most recent list handed out; each read of ShopList replaces it, so a list a
    /// caller kept earlier is not changed by later reads.
    /// </summary>
    private static List<PurchasableItem> shopList;
    /// <summary>
    /// Each read rebuilds the list from the catalogue.
    /// </summary>
    public static List<PurchasableItem> ShopList
    {
        get
        {
            // Items keep the catalogue's order, not the order of storeIds, and catalogue items
            // whose id is not listed are left out. IAP.Instance must exist.
            shopList = new List<PurchasableItem>();

            foreach (PurchasableItem item in IAP.Instance.AllPurchasableItems)
            {
                if (isAllowedInStore(item.Id))
                {
                    shopList.Add(item);
                }
            }
            return shopList;
        }
    }

    private static List<PurchasableItem> meatList;
    /// <summary>
    /// Same as ShopList: each read rebuilds the list.
    /// </summary>
    public static List<PurchasableItem> MeatList
    {
        get
        {
            // Filtered against meatIds the same way ShopList is filtered against storeIds.
            meatList = new List<PurchasableItem>();

            foreach (PurchasableItem item in IAP.Instance.AllPurchasableItems)
            {
                if (isAllowedInMeat(item.Id))
                {
                    meatList.Add(item);
                }
            }
            return meatList;
        }
    }

    /// <summary>
    /// Copies the item's display fields into the row, then sets itemCount, itemType and the meat
    /// price for each id. For the indestructibility, vspower, extralife, surprisepack,
    /// additional_lives and meat ids, the count equals what Done grants, e.g. 2 for
    /// dino.shop.extralife. itemBought is only ever set to true here, except by the ad-removal
    /// case, so otherwise the row keeps its earlier value.
    /// </summary>
    public static void GetItemDetalis(SingleStoreRow singleRow, PurchasableItem item)
    {
        singleRow.itemTitle = item.name;
        singleRow.itemPrice = item.localizedPriceString;
        singleRow.payID = item.Id;
        singleRow.itemDescription = item.description;
        // A consumable counts as bought once Unibiller records at least one purchase of it.
        if (Unibiller.GetPurchasableItemById(item.Id).PurchaseType == PurchaseType.Consumable)
        {
            if (Unibiller.GetPurchaseCount(item.Id) > 0)
                singleRow.itemBought = true;
        }

        switch (item.Id)
        {
            case "dino.cave.powerups.double_jump":
                // A power-up shows as bought when the hero already has it in the unlimited state,
                // whatever the purchase record says.
                if (GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
                    singleRow.itemBought = true;
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.DOUBLE_JUMP;
                singleRow.itemPriceMeat = "45000";
                break;
            case "dino.cave.powerups.tough_skin":
                if (GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
                    singleRow.itemBought = true;
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.TOUGH_SKIN;
                singleRow.itemPriceMeat = "45000";
                break;
            case "dino.cave.powerups.slow_motion":
                if (GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited)
                    singleRow.itemBought = true;
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.SLOW_MONTION;
                singleRow.itemPriceMeat = "25000";
                break;
            case "dino.shop.disable_adds":
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.ADVERTISEMENT;
                // The ad-removal row is bought exactly when advertisements are off for the hero,
                // so this assignment can also set itemBought back to false.
                singleRow.itemBought = !GameManagerScript.Instance.heroGameState.isAdvertisementAllowed;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.indestructibility":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.IMMORTALITY;
                singleRow.itemPriceMeat = "3000";
                break;
            case "dino.shop.vspower":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.POWER;
                singleRow.itemPriceMeat = "3000";
                break;
            case "dino.shop.extralife":
                singleRow.itemCount = 2;
                singleRow.itemType = BUY_ITEM.LIFE;
                singleRow.itemPriceMeat = "4000";
                break;
            case "dino.shop.skiplevel":
                singleRow.itemCount = 1;
                singleRow.itemType = BUY_ITEM.LEVEL;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.surprisepack":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.MACHINE;
                singleRow.itemPriceMeat = "2000";
                break;
            case "dino.shop.additional_lives":
                singleRow.itemCount = 2;
                singleRow.itemType = BUY_ITEM.ADDITIONALLIFE;
                singleRow.itemPriceMeat = "30000";
                break;
            case "dino.shop.meat1000":
                singleRow.itemCount = 1000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat3000":
                singleRow.itemCount = 3000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat12000":
                singleRow.itemCount = 12000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat25000":
                singleRow.itemCount = 25000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat55000":
                singleRow.itemCount = 55000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat200000":
                singleRow.itemCount = 200000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat600000":
                singleRow.itemCount = 600000;
                singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
            // An unknown id falls back to a meat row with count 0 and a meat price of "0".
            default:
                singleRow.itemCount = 0; singleRow.itemType = BUY_ITEM.MEAT; singleRow.itemPriceMeat = "0";
                break;
        }
    }
    /// <summary>
    /// Follows the same pattern as GetItemDetalis for bundle rows. The meat, immortality, VSPower
    /// and extraLife values equal what Done adds for the same id; for example, starterpack gives
    /// 2000 meat, 4, 4 and 2. Ids without a case leave those fields unchanged.
    /// </summary>
    public static void GetPackDetalis(PackStoreRow packRow, PurchasableItem item)
    {
        packRow.itemTitle = item.name;
        packRow.itemPrice = item.localizedPriceString;
        packRow.payID = item.Id;
        if (Unibiller.GetPurchasableItemById(item.Id).PurchaseType == PurchaseType.Consumable)
        {
            if (Unibiller.GetPurchaseCount(item.Id) > 0)
                packRow.itemBought = true;
        }

        switch (item.Id)
        {
            case "dino.shop.pack.starterpack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 2000;
                packRow.immortality = 4;
                packRow.VSPower = 4;
                packRow.extraLife = 2;
                break;
            case "dino.shop.pack.mediumpack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 8000;
                packRow.immortality = 12;
                packRow.VSPower = 12;
                packRow.extraLife = 4;
                break;
            case "dino.shop.pack.megapack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 40000;
                packRow.immortality = 17;
                packRow.VSPower = 17;
                packRow.extraLife = 8;
                break;
            case "dino.cave.item.powerspack":
                packRow.itemPriceMeat = "12000";
                packRow.meat = 0;
                packRow.immortality = 6;
                packRow.VSPower = 6;
                packRow.extraLife = 2;
                break;
            case "dino.cave.item.megapowerspack":
                packRow.itemPriceMeat = "26000";
                packRow.meat = 0;
                packRow.immortality = 15;
                packRow.VSPower = 15;
                packRow.extraLife = 5;
                break;
            // This case sets only the three power-up fields and leaves meat, immortality, VSPower
            // and extraLife as they were.
            case "dino.cave.powerups.power_multipack":
                packRow.itemPriceMeat = "0";
                packRow.tough_skin = 1;
                packRow.slow_motion = 1;
                packRow.double_jump = 1;
                break;
        }
    }

    /// <summary>
    /// This function is called when the user clicks the 'Buy' button.
    /// </summary>
    public static void Buy(string itemId)
    {
        // Returns silently when no game manager exists. This method only starts the purchase;
        // nothing in it grants the item's contents.
        if (!GameManagerScript.Instance)
            return;
        Unibiller.initiatePurchase(itemId, string.Empty);
    }
    /// <summary>
    /// This function is called when the user clicks the 'Restore' button.
    /// </summary>
    public static void Restore()
    {

        // Each unlock is re-applied when Unibiller has any recorded purchase of it, but the extra
        // lives are added only when exactly one purchase is recorded. The single SaveHero at the
        // end persists all of these changes together.
        if (Unibiller.GetPurchaseCount("dino.cave.powerups.double_jump") > 0)
            GameManagerScript.Instance.heroGameState.enableDoubleJump();

		if (Unibiller.GetPurchaseCount("dino.cave.powerups.tough_skin") > 0)
            GameManagerScript.Instance.heroGameState.enableToughSkin();
		
		if (Unibiller.GetPurchaseCount("dino.cave.powerups.slow_motion") > 0)
            GameManagerScript.Instance.heroGameState.enableTimeSlow();
		
		if (Unibiller.GetPurchaseCount("dino.shop.disable_adds") > 0)
            GameManagerScript.Instance.heroGameState.isAdvertisementAllowed = false;

        if (Unibiller.GetPurchaseCount("dino.shop.additional_lives") == 1)
            GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
		
		GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Deducts the meat through buyForTheMeats before granting the item. The SaveHero call at the
    /// end of Done then persists both changes. With no game manager, nothing changes.
    /// </summary>
    public static void BuyItemByMeat(int meat, string itemId)
    {
        if (!GameManagerScript.Instance)
            return;

        GameManagerScript.Instance.heroGameState.buyForTheMeats(meat);

        Done(itemId);
    }

    /// <summary>
    /// Grants one purchased item to the hero. Bundles add several slot counts, power-up ids enable
    /// their unlock, and meat ids add the amount in their name, e.g. dino.shop.meat3000 adds 3000.
    /// An id with no case grants nothing, yet the hero is still saved.
    /// </summary>
    public static void Done(string itemId)
    {

        switch (itemId)
        {
            case "dino.shop.pack.starterpack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(2000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.shop.pack.mediumpack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(8000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(12);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(12);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(4);
                break;
            case "dino.shop.pack.megapack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(40000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(17);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(17);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(8);
                break;

            case "dino.cave.item.powerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(6);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(6);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.cave.item.megapowerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(15);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(15);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(5);
                break;
			// Enables all three power-ups, with the same calls made by buying double_jump,
			// tough_skin and slow_motion one by one.
			case "dino.cave.powerups.power_multipack":
				GameManagerScript.Instance.heroGameState.enableToughSkin();
				GameManagerScript.Instance.heroGameState.enableDoubleJump();
				GameManagerScript.Instance.heroGameState.enableTimeSlow();
				break;
            case "dino.shop.indestructibility":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
                break;
            case "dino.shop.vspower":
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
                break;
            case "dino.shop.extralife":
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.shop.surprisepack":
                GameManagerScript.Instance.heroGameState.AddLots(4);
                break;
            case "dino.shop.additional_lives":
                GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
                break;
            case "dino.cave.powerups.double_jump":
                GameManagerScript.Instance.heroGameState.enableDoubleJump();
                break;
            case "dino.cave.powerups.tough_skin":
                GameManagerScript.Instance.heroGameState.enableToughSkin();
                break;
            case "dino.cave.powerups.slow_motion":
                GameManagerScript.Instance.heroGameState.enableTimeSlow();
                break;
            case "dino.shop.meat1000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
                break;
            case "dino.shop.meat3000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(3000);
                break;
            case "dino.shop.meat12000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(12000);
                break;
            case "dino.shop.meat25000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(25000);
                break;
            case "dino.shop.meat55000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(55000);
                break;
            case "dino.shop.meat200000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(200000);
                break;
            case "dino.shop.meat600000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(600000);
                break;
        }
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Does a linear, case-sensitive ordinal match against storeIds; a null or unlisted id gives
    /// false.
    /// </summary>
    private static bool isAllowedInStore(string id)
    {
        foreach (string inclusionId in storeIds)
        {
            if (id == inclusionId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the same test against meatIds.
    /// </summary>
    private static bool isAllowedInMeat(string id)
    {
        foreach (string inclusionId in meatIds)
        {
            if (id == inclusionId)
                return true;
        }
        return false;
    }

}
