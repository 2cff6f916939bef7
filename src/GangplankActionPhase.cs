using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class GangplankActionPhase {
	public Enums.GangplankActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.GangplankActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.GangplankActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
