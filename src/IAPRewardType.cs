/// <summary>
/// Stored as an int in game_matrix.json, so the order is part of the data format.
/// </summary>
public enum IAPRewardType
{
	Coin,
	Barrier,
	Dash,
	DoubleCoin,
	Magnet,
	Revive
}
