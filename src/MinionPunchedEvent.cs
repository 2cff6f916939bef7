using UnityEngine;

/// <summary>
/// A minion is punched.
/// </summary>
public class MinionPunchedEvent : IEvent
{
	public readonly GameObject minion;

	public MinionPunchedEvent(GameObject minion)
	{
		this.minion = minion;
	}
}
