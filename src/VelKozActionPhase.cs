using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class VelKozActionPhase {
	public Enums.VelKozActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.VelKozActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.VelKozActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
