using System;

/// <summary>
/// The game's shop. Lives and powerups are first confirmed on the store screen's dialog; Yes sends
/// the purchase to the app store, and only a paid answer grants what was bought, refreshes the coin
/// labels and inventory grids, then runs the caller's callback. Coin packs and worlds go straight
/// to the app store, as the store screen has no dialog for them.
/// </summary>
public static class IAPManager
{
	private const int CoinsPack1Amount = 100;
	private const int CoinsPack2Amount = 300;
	private const int CoinsPack3Amount = 750;
	private const int CoinsPack4Amount = 2000;
	private const int LivesAmount = 10;
	private const int ThundersAmount = 3;
	private const int ExtraMovesAmount = 3;
	private const int ShieldsAmount = 3;
	private const int ExtraTimeAmount = 3;
	private const int ColorChangerAmount = 3;
	/// <summary>Of each of the five colour changers.</summary>
	private const int ColorChangerBundleAmount = 2;
	private const int ColorSmasherAmount = 3;
	private const int NewWorldPriceInCoins = 250;

	// Powerup ids, as ManagerMono.UsePowerup reads them.
	private const int FirstColorChangerId = 0;
	private const int ColorChangerCount = 5;
	private const int FirstColorSmasherId = 5;
	private const int ColorSmasherCount = 10;
	private const int ShieldId = 15;
	private const int ThunderId = 16;
	private const int ExtraMovesId = 17;
	private const int ExtraTimeId = 18;

	// Slot codes of GuiStoreScreen.ShowReadyToPowerupBundle; any other slot is a powerup id. The
	// single dialog shows the changer bundle as -1.
	private const int LivesSlot = -1;
	private const int ColorChangerBundleSlot = -2;
	private const int ColorSmasherBundleSlot = -3;
	private const int ColorChangerBundleSingleIcon = -1;

	/// <summary>
	/// Bundles 0 to 6, one row each: three slots, then the amount of each slot (a bundle slot's
	/// amount is of each powerup in it).
	/// </summary>
	private static readonly int[,] Bundles = new int[,]
	{
		{ LivesSlot, ThunderId, ExtraMovesId, 5, 2, 2 },
		{ LivesSlot, ShieldId, ExtraTimeId, 5, 2, 2 },
		{ ColorChangerBundleSlot, ColorSmasherBundleSlot, ThunderId, 1, 1, 3 },
		{ ThunderId, ShieldId, ExtraMovesId, 5, 5, 5 },
		{ ColorChangerBundleSlot, ThunderId, ExtraTimeId, 2, 5, 5 },
		{ ColorSmasherBundleSlot, ShieldId, ExtraMovesId, 2, 5, 5 },
		{ LivesSlot, ColorChangerBundleSlot, ColorSmasherBundleSlot, 10, 3, 3 }
	};

	public static void PurchaseCoinsPack1()
	{
		PurchaseCoins("coins_pack_1", CoinsPack1Amount);
	}

	public static void PurchaseCoinsPack2()
	{
		PurchaseCoins("coins_pack_2", CoinsPack2Amount);
	}

	public static void PurchaseCoinsPack3()
	{
		PurchaseCoins("coins_pack_3", CoinsPack3Amount);
	}

	public static void PurchaseCoinsPack4()
	{
		PurchaseCoins("coins_pack_4", CoinsPack4Amount);
	}

	public static void PurchaseMoreLives(Action callback)
	{
		ScreenManager.Instance.StoreScreen.ShowReadyToPurchaseLives(LivesAmount,
			() => Purchase("more_lives", () => Grant(LivesSlot, LivesAmount), callback), CloseDialog);
	}

	public static void PurchaseThunders(Action callback)
	{
		PurchasePowerup("thunders", ThunderId, ThundersAmount, callback);
	}

	public static void PurchaseExtraMoves(Action callback)
	{
		PurchasePowerup("extra_moves", ExtraMovesId, ExtraMovesAmount, callback);
	}

	public static void PurchaseShields(Action callback)
	{
		PurchasePowerup("shields", ShieldId, ShieldsAmount, callback);
	}

	public static void PurchaseExtraTime(Action callback)
	{
		PurchasePowerup("extra_time", ExtraTimeId, ExtraTimeAmount, callback);
	}

	public static void PurchaseColorChanger0(Action callback) { PurchaseColorChanger(0, callback); }
	public static void PurchaseColorChanger1(Action callback) { PurchaseColorChanger(1, callback); }
	public static void PurchaseColorChanger2(Action callback) { PurchaseColorChanger(2, callback); }
	public static void PurchaseColorChanger3(Action callback) { PurchaseColorChanger(3, callback); }
	public static void PurchaseColorChanger4(Action callback) { PurchaseColorChanger(4, callback); }

	public static void PurchaseColorChangerBundle(Action callback)
	{
		ScreenManager.Instance.StoreScreen.ShowReadyToPowerupSingle(ColorChangerBundleSingleIcon, ColorChangerBundleAmount,
			() => Purchase("color_changer_bundle", () => Grant(ColorChangerBundleSlot, ColorChangerBundleAmount), callback), CloseDialog);
	}

	public static void PurchaseColorSmasher0(Action callback) { PurchaseColorSmasher(0, callback); }
	public static void PurchaseColorSmasher1(Action callback) { PurchaseColorSmasher(1, callback); }
	public static void PurchaseColorSmasher2(Action callback) { PurchaseColorSmasher(2, callback); }
	public static void PurchaseColorSmasher3(Action callback) { PurchaseColorSmasher(3, callback); }
	public static void PurchaseColorSmasher4(Action callback) { PurchaseColorSmasher(4, callback); }
	public static void PurchaseColorSmasher5(Action callback) { PurchaseColorSmasher(5, callback); }
	public static void PurchaseColorSmasher6(Action callback) { PurchaseColorSmasher(6, callback); }
	public static void PurchaseColorSmasher7(Action callback) { PurchaseColorSmasher(7, callback); }
	public static void PurchaseColorSmasher8(Action callback) { PurchaseColorSmasher(8, callback); }
	public static void PurchaseColorSmasher9(Action callback) { PurchaseColorSmasher(9, callback); }

	public static void PurchaseBundle0(Action callback) { PurchaseBundle(0, callback); }
	public static void PurchaseBundle1(Action callback) { PurchaseBundle(1, callback); }
	public static void PurchaseBundle2(Action callback) { PurchaseBundle(2, callback); }
	public static void PurchaseBundle3(Action callback) { PurchaseBundle(3, callback); }
	public static void PurchaseBundle4(Action callback) { PurchaseBundle(4, callback); }
	public static void PurchaseBundle5(Action callback) { PurchaseBundle(5, callback); }
	public static void PurchaseBundle6(Action callback) { PurchaseBundle(6, callback); }

	/// <summary>
	/// worldNumber and wasEndOfLevel as GuiUnlockWorldScreen holds them; ManagerMono.UnlockWorld
	/// turns them into the world to open and goes on from the end of a level or the world map.
	/// </summary>
	public static void PurchaseNewWorld(int worldNumber, bool wasEndOfLevel)
	{
		AppStore.Purchase("new_world", paid =>
		{
			if (paid)
			{
				ManagerMono.Instance.UnlockWorld(worldNumber, wasEndOfLevel);
			}
		});
	}

	/// <summary>
	/// Short of coins, the player is offered a coin pack instead, as ManagerMono's coin purchases do.
	/// </summary>
	public static void PurchaseNewWorldWithCoins(int worldNumber, bool wasEndOfLevel)
	{
		if (Player.Coins >= NewWorldPriceInCoins)
		{
			Player.RemoveCoins(NewWorldPriceInCoins);
			ManagerMono.Instance.UnlockWorld(worldNumber, wasEndOfLevel);
		}
		else
		{
			PurchaseCoinsPack2();
		}
	}

	private static void PurchaseCoins(string productId, int amount)
	{
		AppStore.Purchase(productId, paid =>
		{
			if (paid)
			{
				Player.AddCoins(amount);
				ManagerMono.Instance.UpdateAllCoinLabels();
			}
		});
	}

	private static void PurchaseColorChanger(int color, Action callback)
	{
		PurchasePowerup("color_changer_" + color, FirstColorChangerId + color, ColorChangerAmount, callback);
	}

	private static void PurchaseColorSmasher(int smasher, Action callback)
	{
		PurchasePowerup("color_smasher_" + smasher, FirstColorSmasherId + smasher, ColorSmasherAmount, callback);
	}

	private static void PurchasePowerup(string productId, int powerupId, int amount, Action callback)
	{
		ScreenManager.Instance.StoreScreen.ShowReadyToPowerupSingle(powerupId, amount,
			() => Purchase(productId, () => Grant(powerupId, amount), callback), CloseDialog);
	}

	private static void PurchaseBundle(int bundle, Action callback)
	{
		ScreenManager.Instance.StoreScreen.ShowReadyToPowerupBundle(Bundles[bundle, 0], Bundles[bundle, 1], Bundles[bundle, 2],
			Bundles[bundle, 3], Bundles[bundle, 4], Bundles[bundle, 5],
			() => Purchase("bundle_" + bundle, () =>
			{
				for (int i = 0; i < 3; i++)
				{
					Grant(Bundles[bundle, i], Bundles[bundle, i + 3]);
				}
			}, callback), CloseDialog);
	}

	/// <summary>
	/// The Yes answer of the dialog: closes it and asks the app store.
	/// </summary>
	private static void Purchase(string productId, Action grant, Action callback)
	{
		CloseDialog();
		AppStore.Purchase(productId, paid =>
		{
			if (paid)
			{
				grant();
				ManagerMono.Instance.UpdateAllCoinLabels();
				ManagerMono.Instance.RegenerateGameInventory(-1f);
				ManagerMono.Instance.PopulateObjectivesInventoryGrid();
				if (callback != null)
				{
					callback();
				}
			}
		});
	}

	private static void Grant(int slot, int amount)
	{
		if (slot == LivesSlot)
		{
			TimeManager.Instance.AddLives(amount);
		}
		else if (slot == ColorChangerBundleSlot)
		{
			GrantEach(FirstColorChangerId, ColorChangerCount, amount);
		}
		else if (slot == ColorSmasherBundleSlot)
		{
			GrantEach(FirstColorSmasherId, ColorSmasherCount, amount);
		}
		else
		{
			Player.Inventory.AddToInventory(new int[] { slot }, new int[] { amount });
		}
	}

	private static void GrantEach(int firstId, int count, int amount)
	{
		for (int i = 0; i < count; i++)
		{
			Player.Inventory.AddToInventory(new int[] { firstId + i }, new int[] { amount });
		}
	}

	private static void CloseDialog()
	{
		ScreenManager.Instance.StoreScreen.HideReadyToPowerup();
	}
}
