/// <summary>
/// Gold is added to the player's total.
/// </summary>
public class GoldCollectedEvent : IEvent
{
}
