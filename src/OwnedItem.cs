/// <summary>
/// Count of one boost the player owns; id and amount are the JSON keys in the save.
/// </summary>
[System.Serializable]
public class OwnedItem
{
	public BoostType id;
	public int amount;

	public OwnedItem(BoostType id, int amount)
	{
		this.id = id;
		this.amount = amount;
	}
}
