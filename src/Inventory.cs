using System.Collections.Generic;

/// <summary>
/// The player's powerups: one item per powerup id, at the index of its id.
/// </summary>
public class Inventory
{
	private List<InventoryItem> items = new List<InventoryItem>();

	public Inventory()
	{
		for (int i = 0; i < ManagerMono.PowerupTypesCount; i++)
		{
			items.Add(new InventoryItem(i));
		}
	}

	public List<InventoryItem> GetItems()
	{
		return items;
	}

	/// <summary>
	/// Parallel arrays: amounts[i] more of powerup powerupIds[i].
	/// </summary>
	public void AddToInventory(int[] powerupIds, int[] amounts)
	{
		for (int i = 0; i < powerupIds.Length; i++)
		{
			items[powerupIds[i]].AddToAmount(amounts[i]);
		}
	}
}
