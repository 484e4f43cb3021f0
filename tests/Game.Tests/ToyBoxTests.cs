/*
 * Exercises the toy box shop through the running game: browsing categories from the menu and from
 * the results, buying, activating and upgrading items, using consumables at launch, loading saved
 * toy box prefs, and buying coins in the app. Each test starts playing with a given coin balance,
 * clicks named buttons and checks labels in the screen dump or the game objects behind them. Rows
 * is the path prefix of the item rows in that dump.
 */
using UnityEngine;
using Xunit;

public class ToyBoxTests : PlayingTest
{
	const string Rows = "panel_toy_box_items/navigation/table_items/";

	[Fact]
	public void TheToyBoxIsBrowsedFromTheMenuAndFromTheResults()
	{
		StartPlaying();
		ClickOnMenu("button_shop");
		Assert.True(Shown("panel_toy_box_categories"));
		// Opening a category hides the categories panel and lists its items, with item 01 priced
		// at 2000 coins.
		string screen = Run("click button_lemmings", "screen");
		Assert.Contains(Rows + "item_00_closed/labelTitle: Classic\n", screen);
		Assert.Contains(Rows + "item_01_closed/labelTitle: Blue\n", screen);
		Assert.Contains(Rows + "item_01_closed/labelButtonAmount: 2000\n", screen);
		Assert.False(Shown("panel_toy_box_categories"));

		// Only one item is open at a time. Opening item 00 closes item 01, and clicking the open
		// item again closes it, so no open section is left.
		Assert.Contains("item_01_closed/open/labelDescription: A blue look.\n", Run("click item_01_closed", "screen"));
		screen = Run("click item_00_closed", "screen");
		Assert.Contains("item_00_closed/open/labelDescription: The classic look.\n", screen);
		Assert.DoesNotContain("item_01_closed/open", screen);
		Assert.DoesNotContain("/open/", Run("click item_00_closed", "screen"));

		Run("click button_back");
		Assert.True(Shown("panel_toy_box_categories"));
		screen = Run("click button_rockets", "screen");
		Assert.Contains(Rows + "item_00_closed/labelTitle: Jet pack\n", screen);
		Assert.Contains(Rows + "item_01_closed/labelTitle: Large jet pack\n", screen);
		// The first back returns to the categories, and the second leaves the shop for the main
		// menu.
		Run("click button_back", "click button_back");
		Assert.Equal("LevelStateMenuMain", CurrentLevelState());

		ClickOnMenu("button_new_game");
		FlyToResults();
		// When the shop is entered from the results, the same two backs lead to the results state
		// instead of the main menu.
		Run("click button_shop");
		Assert.Equal("LevelStateToyBox", CurrentLevelState());
		Assert.Contains(Rows + "item_00_closed/labelTitle: 5 coin magnets\n", Run("click button_goodies", "screen"));
		Run("click button_back", "click button_back");
		Assert.Equal("LevelStateFinished", CurrentLevelState());
	}

	[Fact]
	public void FillersAndSkinsAreBoughtWithCoinsAndRefusedWhenTheCoinsFallShort()
	{
		StartPlaying(2500);
		ClickOnMenu("button_shop");
		Run("click button_goodies", "click item_00_closed");
		// 2500 coins less the magnet pack leave 1500, so the pack costs 1000 and puts five coin
		// magnets in storage.
		Assert.Equal("Purchased\nThe item is yours.", Press("button_buy"));
		string screen = Run("screen");
		Assert.Contains("/labelNumCoins: 001500\n", screen);
		Assert.Contains("/labelConsumableStorageCoinMagnet: 5\n", screen);

		Run("click button_back", "click button_lemmings", "click item_01_closed");
		// The 2000-coin skin is refused at 1500 coins; the balance stays and the buy button is
		// still offered.
		Assert.Equal("Not enough money\nYou do not have enough coins for this item.", Press("button_buy"));
		Assert.Contains("/labelNumCoins: 001500\n", Run("screen"));
		Assert.True(Shown("item_01_closed/open/button_buy"));

		// Adding 500 coins makes exactly 2000, so the purchase succeeds and leaves 0.
		Game.BankAccount.Collect(ToyBoxCurrency.Coins, 500);
		Assert.Equal("Purchased\nThe item is yours.", Press("button_buy"));
		screen = Run("screen");
		Assert.Contains("/labelNumCoins: 000000\n", screen);
		// Once bought, the item offers Use in place of its price label.
		Assert.Contains("item_01_closed/open/button_activate/label: Use\n", screen);
		Assert.DoesNotContain("item_01_closed/labelButtonAmount", screen);
	}

	[Fact]
	public void AnActivatedSkinAndJetPackAreUsedInTheNextFlight()
	{
		// 3000 coins cover the 2000-coin blue skin and the 1000-coin large jet pack exactly.
		StartPlaying(3000);
		ClickOnMenu("button_shop");
		Run("click button_lemmings", "click item_01_closed");
		Press("button_buy");
		Assert.Equal("Activated\nThe item is now in use.", Press("button_activate"));
		// Activating the blue skin moves the activated marker away from the classic skin.
		Assert.True(Shown("item_01_closed/goActivatedMarker"));
		Assert.False(Shown("item_00_closed/goActivatedMarker"));
		Run("click button_back", "click button_rockets", "click item_01_closed");
		Assert.Contains("item_01_closed/labelButtonAmount: 1000\n", Run("screen"));
		Press("button_buy");
		Press("button_activate");
		Run("click button_back", "click button_back");

		NewGame();
		LemmingBaseBehavior lemming = Game.LevelController.GameCharacter;
		// In the next flight the character wears the blue material and carries the large pack's
		// tank size of 2.
		Assert.Equal("skin_blue", lemming.GetComponentInChildren<LemmingMaterial>().renderer.material.name);
		Assert.Equal(2f, lemming.RocketTankProperties.tankSize);
	}

	[Fact]
	public void AnUpgradeRaisesThePriceAndTakesEffectAtTheNextLaunch()
	{
		StartPlaying(1000);
		ClickOnMenu("button_shop");
		Run("click button_goodies");
		Assert.Contains(Rows + "item_04_closed/labelTitle: Forward boost upgrade\n", Run("screen"));
		Assert.Contains("item_04_closed/labelButtonAmount: 1000\n", Run("click item_04_closed", "screen"));
		// The upgrade takes all 1000 coins. The next level then costs 2000, and the description
		// reads Level 2.
		Assert.Equal("Purchased\nThe item is yours.", Press("button_upgrade"));
		string screen = Run("screen");
		Assert.Contains("item_04_closed/labelButtonAmount: 2000\n", screen);
		Assert.Contains("item_04_closed/open/labelDescription: Makes the forward boost push further. Level 2.\n", screen);
		Assert.Contains("/labelNumCoins: 000000\n", screen);
		Run("click button_back", "click button_back");

		ClickOnMenu("button_new_game");
		// The upgraded forward boost distance of 200 applies from the very next launch.
		Assert.Equal(200f, Game.LevelController.ForwardBoostDistance);
	}

	[Fact]
	public void ABoostAtLaunchComesFromStorageThenFromCoinsThenOpensTheCoinsPage()
	{
		StartPlaying(250);
		Game.ToyBoxManager.AddAmountToConsumableItem("consumable_forward_boost");
		ClickOnMenu("button_new_game");
		Assert.Equal("LevelStateLaunch", CurrentLevelState());

		// The one stored boost is used first, leaving 0 in storage, and it sets a boost distance
		// of 100.
		Run("click button_consumable_forward_boost");
		Assert.Equal(100f, Game.LevelController.CurrentForwardBoostDistance);
		Assert.Equal(0, Game.ToyBoxManager.GetStorageAmountForConsumableItem("consumable_forward_boost"));
		// With no coin magnet in storage, the magnet is paid for with the 250 coins, which leaves
		// the balance at 0.
		Run("click button_consumable_coin_magnet");
		Assert.True(Game.LevelController.IsCoinMagnetPowerupEnabled);
		Assert.Equal(0, Game.BankAccount.GetAmount(ToyBoxCurrency.Coins));

		// With neither storage nor coins, the shield opens the toy box's coins page instead, and
		// no shield time is given.
		Run("click button_consumable_shield", "wait 0.1");
		Assert.Equal("LevelStateToyBox", CurrentLevelState());
		Assert.Contains(Rows + "item_00_closed/labelTitle: 1000 Coins\n", WaitForScreen("1000 Coins"));
		Assert.Equal(0f, Game.LevelController.ShieldActiveTimeLeft);
	}

	[Fact]
	public void ASaveWithNoSkinInUseKeepsTheConsumablesAndTheJetPackInUse()
	{
		// These prefs hold a stored shield count and a bought, activated large jet pack, but no
		// skin entries.
		PlayerPrefs.SetInt("ToyBox.Item.Consumable.Storage.consumable_shield", 3);
		PlayerPrefs.SetInt("ToyBox.Item.Purchased.jetpack_large", 1);
		PlayerPrefs.SetInt("ToyBox.Item.Activated.jetpack_large", 1);
		StartPlaying();
		Assert.Equal(3, Game.ToyBoxManager.GetStorageAmountForConsumableItem("consumable_shield"));
		Assert.Equal("jetpack_large", Game.ToyBoxManager.GetCurrentlyActivatedToyBoxItem<ToyBoxItemJetPack>(ToyBoxCategory.JetPacks).identifier);
		// With no skin saved as in use, skin_default is the one activated.
		Assert.Equal("skin_default", Game.ToyBoxManager.GetCurrentlyActivatedToyBoxItem<ToyBoxItemSkin>(ToyBoxCategory.Skins).identifier);
	}

	[Fact]
	public void InAppCoinsAreRefusedByTheBillingStandInAndNoCoinsAreCredited()
	{
		StartPlaying();
		// This waits for the product list, which the coins page needs before a purchase.
		WaitFor(() => Game.ToyBoxManager.IAPProductsReady);
		ClickOnMenu("button_shop");
		Run("click button_coins", "click item_00_closed", "click button_buy");
		string screen = WaitForScreen("popup_toybox_message");
		// The billing layer refuses the purchase and an error popup appears; after it is dismissed
		// the balance is still 0.
		Assert.Contains("/labelText: Error\nThe purchase could not be completed.\n", screen);
		Dismiss();
		Assert.Equal(0, Game.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		Assert.Contains("/labelNumCoins: 000000\n", Run("screen"));
	}
}
