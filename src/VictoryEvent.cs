/// <summary>
/// The game is beaten: Baron Nashor is defeated.
/// </summary>
public class VictoryEvent : IEvent
{
}
