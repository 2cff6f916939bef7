using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class VeigarActionPhase {
	public Enums.VeigarActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.VeigarActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.VeigarActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
