using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class TwitchActionPhase {
	public Enums.TwitchActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.TwitchActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.TwitchActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
