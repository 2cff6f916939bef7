/// <summary>
/// The player is hit by poison.
/// </summary>
public class PlayerHitPoisonEvent : IEvent
{
}
