/// <summary>
/// A boss is beaten: the grab that takes its last health.
/// </summary>
public class BossFightEndedEvent : IEvent
{
	public readonly Enums.BossType boss;

	public BossFightEndedEvent(Enums.BossType boss)
	{
		this.boss = boss;
	}
}
