using UnityEngine;

/// <summary>
/// Nautilus and his skin: his door is the bowl's lid, and his anchor catches with two hit boxes.
/// </summary>
public class NautilusAnimationController : ChampionAnimationController {

	protected override void Awake()
	{
		base.Awake();
		doorFrameName = "-bowl-";
	}

	/// <summary>
	/// The anchor's collision sits on its upper and lower hit boxes; the upper one is reset when the
	/// grab launches (the expand behaviour resets both).
	/// </summary>
	protected override void FindGrab()
	{
		base.FindGrab();
		grab = grab.Find("upper hit box");
	}
}
