/// <summary>
/// The player is hit by an attack of the boss.
/// </summary>
public class HitByBossAttackEvent : IEvent
{
	public readonly Enums.BossType boss;

	public HitByBossAttackEvent(Enums.BossType boss)
	{
		this.boss = boss;
	}
}
