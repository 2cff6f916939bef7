using UnityEngine;

/// <summary>
/// Gives objects their frame time scaled by their LocalTimeScale. Nothing moves along the track by
/// it until the manager is enabled, when the player first gets control after a load.
/// </summary>
public class TimeManager : MonoBehaviour
{
	private static TimeManager mInstance;
	public static TimeManager instance { get { return mInstance; } }

	private void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// The frame's delta time times (1 + factor); an object with no LocalTimeScale runs at the
	/// game's speed.
	/// </summary>
	public static float DeltaTimeForObject(LocalTimeScale local)
	{
		if (!mInstance.enabled)
		{
			return 0f;
		}
		return Time.deltaTime * (1f + ((local != null) ? local.factor : 0f));
	}
}
