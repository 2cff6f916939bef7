using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class SingedActionPhase {
	public Enums.SingedActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.SingedActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.SingedActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
