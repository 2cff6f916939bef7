using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class LuluActionPhase {
	public Enums.LuluActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.LuluActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.LuluActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
