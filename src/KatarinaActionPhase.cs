using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class KatarinaActionPhase {
	public Enums.KatarinaActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.KatarinaActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.KatarinaActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
