/// <summary>
/// Thresh and his skin: his door is his lantern's.
/// </summary>
public class ThreshAnimationController : ChampionAnimationController {

	protected override void Awake()
	{
		base.Awake();
		doorFrameName = "-lantern-";
	}
}
