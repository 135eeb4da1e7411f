/// <summary>
/// One reward of a store product; read from game_matrix.json, where the type is stored as an int.
/// </summary>
[System.Serializable]
public class IAPItemReward
{
	public IAPRewardType iapRewardType;
	public int amount;
}
