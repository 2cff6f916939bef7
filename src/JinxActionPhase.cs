using System;

/// <summary>
/// One phase of the fight: the actions the boss manager runs in order, cycling.
/// </summary>
[Serializable]
public class JinxActionPhase {
	public Enums.JinxActions[] actions;

	public int Length { get { return actions.Length; } }

	public Enums.JinxActions this[int i] { get { return actions[i]; } }

	public bool Contains(Enums.JinxActions action) {
		return Array.IndexOf(actions, action) >= 0;
	}
}
