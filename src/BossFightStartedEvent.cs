/// <summary>
/// The fight with a boss starts.
/// </summary>
public class BossFightStartedEvent : IEvent
{
	public readonly Enums.BossType boss;

	public BossFightStartedEvent(Enums.BossType boss)
	{
		this.boss = boss;
	}
}
