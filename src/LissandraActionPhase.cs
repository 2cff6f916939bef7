using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class LissandraActionPhase {
	public Enums.LissandraActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.LissandraActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.LissandraActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
