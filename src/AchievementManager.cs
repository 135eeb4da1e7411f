using UnityEngine;

/// <summary>
/// Reports achievements to the platform; does nothing until the player has signed in.
/// </summary>
public sealed class AchievementManager
{
	private static readonly AchievementManager instance = new AchievementManager();

	private AchievementManager() { }

	public static AchievementManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Unlocks the achievement whose id is the type's name. value (the run score for Run) is not
	/// needed to unlock it.
	/// </summary>
	public void Achieve(AchievementType type, int value = 0)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}

		string id = type.ToString();
		Social.ReportProgress(id, 100.0, success =>
		{
			if (!success)
			{
				Debug.LogWarning("Achievement not reported: " + id);
			}
		});
	}
}
