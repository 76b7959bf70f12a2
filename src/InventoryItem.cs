using UnityEngine;

/// <summary>
/// The player's stock of one powerup. Every change of amount is saved under
/// "SavedInventory:" + id, the key ManagerMono.LoadPlayersInventoryItems reads at start.
/// </summary>
public class InventoryItem
{
	private int powerupID;
	private int amount;

	public InventoryItem(int powerupID)
	{
		this.powerupID = powerupID;
	}

	public int GetPowerupID()
	{
		return powerupID;
	}

	public int GetAmount()
	{
		return amount;
	}

	public void SetAmount(int amount)
	{
		this.amount = amount;
		PlayerPrefs.SetInt("SavedInventory:" + powerupID.ToString(), this.amount);
	}

	public void AddToAmount(int amount)
	{
		SetAmount(this.amount + amount);
	}
}
