using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class AnnieActionPhase {
	public Enums.AnnieActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.AnnieActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.AnnieActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
