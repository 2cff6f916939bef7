using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class BaronNasherActionPhase {
	public Enums.BaronNasherActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.BaronNasherActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.BaronNasherActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
