/// <summary>
/// A boss enters the screen.
/// </summary>
public class BossEncounteredEvent : IEvent
{
	public readonly Enums.BossType boss;

	public BossEncounteredEvent(Enums.BossType boss)
	{
		this.boss = boss;
	}
}
