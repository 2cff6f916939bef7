using UnityEngine;

/// <summary>
/// Blitzcrank and his skins: steam puffs from his door while he runs.
/// </summary>
public class BlitzcrankAnimationController : ChampionAnimationController {

	protected override void Awake()
	{
		base.Awake();
		smoke1Transform = doorTransform.Find("smoke 1");
		smoke2Transform = doorTransform.Find("smoke 2");
		smoke1 = smoke1Transform.GetComponent<ParticleSystem>();
		smoke2 = smoke2Transform.GetComponent<ParticleSystem>();
	}
}
