using UnityEngine;


/// <summary>
/// Helper class for animations, which are playing some functions in external classes
/// </summary>
public class AnimConector : MonoBehaviour
{
	public ChestRewardWindow Reward;

	/// <summary>
	/// Called from an animation event. Reward must be assigned.
	/// </summary>
	public void RewardAfterTap()
	{
		Reward.AfterTap();
	}
}
